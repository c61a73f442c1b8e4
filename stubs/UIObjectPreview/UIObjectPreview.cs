// Stand-in for the UI Object Preview asset: the object a UI image previews (rendered by a camera in the asset;
// here only kept) and that image.
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIObjectPreview : MonoBehaviour
{
    [Serializable]
    public class ObjectProperties
    {
        public GameObject gameObjectToPreview;
    }

    /// <summary>The image that shows the preview: the one on this object unless the scene names another.</summary>
    public Image image;
    public ObjectProperties objectProperties = new ObjectProperties();

    void Awake()
    {
        if (image == null) image = GetComponent<Image>();
        if (image == null) image = gameObject.AddComponent<Image>();
    }

    /// <summary>Previews the object from now on. The second argument (the asset's view reset) has nothing to act on
    /// without rendering.</summary>
    public void SelectNewObject(GameObject gameObjectToPreview, bool resetView)
    {
        objectProperties.gameObjectToPreview = gameObjectToPreview;
    }

    public void Clear() { objectProperties.gameObjectToPreview = null; }
}
