/*
 * Each frame casts a ray from the main camera through the mouse and logs the name of whatever it
 * hits on a left-button press.
 */
using UnityEngine;

public class Mouse_Test : MonoBehaviour
{
    Ray ray;
    RaycastHit hit;
    // Update is called once per frame
    void Update()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit)) {
            if (Input.GetMouseButtonDown(0))
            {
                Debug.Log("HIT: " + hit.transform.name);
            }
        }
    }
}
