/*
 * Each time it is enabled, copies the second image's size delta onto the first, so both get the
 * same width and height.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchSizeUI : MonoBehaviour
{
    public Image imageMain;
    public Image imageMatch;

    void OnEnable()
    {
        imageMain.rectTransform.sizeDelta = new Vector2(imageMatch.GetComponent<RectTransform>().sizeDelta.x, imageMatch.GetComponent<RectTransform>().sizeDelta.y);
    }
}
