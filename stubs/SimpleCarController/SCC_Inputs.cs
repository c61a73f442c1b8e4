// Stand-in for Simple Car Controller's SCC_Inputs: reads the driver's throttle and steering from the
// Vertical and Horizontal axes while enabled; wasHit is set by whoever hits the car.
using UnityEngine;

public class SCC_Inputs : MonoBehaviour
{
    public float throttleInput;
    public float steerInput;
    public bool wasHit;

    void Update()
    {
        throttleInput = Input.GetAxis("Vertical");
        steerInput = Input.GetAxis("Horizontal");
    }

    void OnDisable()
    {
        throttleInput = 0f;
        steerInput = 0f;
    }
}
