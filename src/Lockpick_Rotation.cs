/*
 * Rotates the pick about Z to follow the mouse, measured in the minigame camera's world space,
 * while working is true.
 */
using UnityEngine;

public class Lockpick_Rotation : MonoBehaviour
{
    [SerializeField]
    private float xoffset;

    [SerializeField]
    private float offset = 80f;

    public bool lockRotationTo180 = true;

    private Vector2 mousePos;
    private Vector3 screenPos;
    public float rotation_z;
    protected float lastRotation;
    private float lastMouseX;
    public bool working = true;
    public Camera minigameCam;
    private void OnEnable()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
      LockpickControl();
    }

    private void LockpickControl()
    {
        if (!working)
        {
            return;
        }

        mousePos = Input.mousePosition;

        screenPos = minigameCam.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, transform.position.z - minigameCam.transform.position.z));

        // Angle of the cursor around the point (-xoffset, 0). A cursor straight above that point
        // gives 90, and the final rotation is 90 minus offset, i.e. 10 with the default of 80.
        rotation_z = Mathf.Atan2((screenPos.y), (screenPos.x + xoffset)) * Mathf.Rad2Deg;

        if (lockRotationTo180)
        {
            // Cursor angles in the lower band are pinned: -100 to -50 becomes -50, and -180 to
            // -100 jumps to 179.
            if(rotation_z > -100 && rotation_z <-50)
            {
                rotation_z = -50; 
            }

            if (rotation_z > -180 && rotation_z < -100)
            {
                rotation_z = 179;
            }
        }

        transform.rotation = Quaternion.Euler(0.0f, 0.0f, rotation_z - offset);

    }
}
