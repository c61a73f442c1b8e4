using UnityEngine;

public class RotateItemAround : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the item spinning at 35 degrees per second even while the game is
        // paused.
        transform.Rotate(Vector3.down * 35 * Time.unscaledDeltaTime);
    }
}
