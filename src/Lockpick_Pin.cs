using UnityEngine;

public class Lockpick_Pin : MonoBehaviour
{
    public Transform my_pin;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Depth follows the pin's local height times ten, re-read every frame so the shaft tracks
        // the pin as it moves.
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, my_pin.transform.localPosition.y * 10);
    }
}
