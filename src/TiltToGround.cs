/*
 * Rotates the object each frame so its up axis eases toward the normal of the surface below it.
 */
using UnityEngine;

public class TiltToGround : MonoBehaviour
{

    public LayerMask mask;



    void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, -transform.up, out hit))
        {
            // tilt turns the current up onto the normal. Slerp moves a fraction 10 * deltaTime of
            // the way, about a sixth per frame at 60 fps, so the object settles smoothly rather
            // than snapping.
            Quaternion tilt = Quaternion.FromToRotation(transform.up, hit.normal);
            transform.rotation = Quaternion.Slerp(transform.rotation, tilt * transform.rotation, 10 * Time.deltaTime); 
        }
    }
}
