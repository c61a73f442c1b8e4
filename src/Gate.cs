/*
 * Eases a gate's local position and/or rotation toward an open pose while isOpen is set, and back
 * to the pose captured in Start otherwise. isOpen is set from outside, for example by
 * GateSwitch.Use. The moveIfOpen and rotateIfOpen flags choose which channels animate.
 */
using UnityEngine;

using Rewired;

public class Gate : MonoBehaviour
{
    public bool rotateIfOpen;
    public bool moveIfOpen;

    public Vector3 RotationOpen;
    public Vector3 PositionOpen;

    Quaternion saveRot;
    Vector3 savePos;

    public bool isOpen;

    // Start is called before the first frame update
    void Start()
    {
        // The pose captured here is the closed target, and it is in the same parent space as
        // PositionOpen and RotationOpen.
        saveRot = transform.localRotation;
        savePos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpen)
        {
            if (moveIfOpen)
            {
                // A Lerp factor of deltaTime*3 closes a fixed fraction of the remaining gap each
                // frame (about 5% at 60 fps), so the motion slows near the target instead of
                // landing on it exactly.
                transform.localPosition = Vector3.Lerp(transform.localPosition, PositionOpen, Time.deltaTime * 3);
            }
            if (rotateIfOpen)
            {
                transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(RotationOpen.x, RotationOpen.y, RotationOpen.z), Time.deltaTime * 3);
            }
        }
        else
        {
            if (moveIfOpen)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, savePos, Time.deltaTime * 3);
            }
            if (rotateIfOpen)
            {
                transform.localRotation = Quaternion.Lerp(transform.localRotation, saveRot, Time.deltaTime * 3);
            }
        }
    }
}
