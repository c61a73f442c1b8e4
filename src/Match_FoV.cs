using UnityEngine;

public class Match_FoV : MonoBehaviour
{
    public Camera camera_match;
    Camera thisCam;
    // Start is called before the first frame update
    void Start()
    {
        thisCam = gameObject.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Copied every frame so zoom changes on the matched camera carry over at once.
        thisCam.fieldOfView = camera_match.fieldOfView;
    }
}
