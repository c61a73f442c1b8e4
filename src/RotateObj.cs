/*
 * Turns the object about the world vertical axis while the inventory reports a drag, using
 * horizontal mouse movement clamped per frame; the rotation stored at Start lets ResetRot restore
 * it.
 */
using UnityEngine;

public class RotateObj : MonoBehaviour
{
    public Camera cam;
    public float rotationSpeed = 8f;
    public Inventory inv;
    public Quaternion SaveRot;

    private void Start()
    {
        SaveRot = transform.rotation;
    }

    public void ResetRot()
    {
        transform.rotation = SaveRot;
    }

    void Update()
    {
        if (inv.isDragging)
        {
            RotateObject();
        }
    }

    void RotateObject()
    {

        float rotX = Input.GetAxis("Mouse X") * rotationSpeed;
        float rotY = Input.GetAxis("Mouse Y") * rotationSpeed;

        if (rotY > 0.075f)
        {
            rotY = 0.075f;
        }

        if (rotY < -0.075f)
        {
            rotY = -0.075f;
        }

        // Example: a mouse X delta of 0.02 times the default speed 8 gives 0.16, which is cut to
        // 0.075, so any faster drag turns no further per frame.
        if (rotX > 0.075f)
        {
            rotX = 0.075f;
        }

        if (rotX < -0.075f)
        {
            rotX = -0.075f;
        }

        transform.RotateAround(Vector3.down, rotX);
    }
}
