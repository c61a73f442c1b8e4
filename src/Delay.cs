/*
 * Sways this object with mouse input while both the player motor and the camera behaviours are
 * enabled. LateUpdate eases its local rotation toward a tilt built from the mouse axes, and Update
 * eases its local position toward an offset from its starting position.
 */
using UnityEngine;

public class Delay : MonoBehaviour
{
    float amount = 0.1f;
    float maxAmount = 0.1f;
    public float smooth = 2;
    float finalSmooth;
    Vector3 def;
    Component comp;
    public PlayerMotorBehavior PM;
    public PlayerCameraBehavior PC;
    public bool if_jumped_make_move;
    void Start()
    {
        // The starting local position is the rest pose that both sway targets are built around.
        def = transform.localPosition;
        PM = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMotorBehavior>();
        PC = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerCameraBehavior>();
    }
    void LateUpdate()
    {
        if (!PM.enabled || !PC.enabled)
        {
            return;
        }
        else
        {
            // Both values are clamped to ±0.2. For example, a Mouse X of 3 clamps to 0.2 and
            // becomes 0.2 × 25 = 5° of roll, while the yaw term uses the unclamped Mouse X.
            float yMovement = -Input.GetAxis("Mouse Y") * amount;
            float xMovement = Input.GetAxis("Mouse X");
            if (yMovement > maxAmount * 2)
            {
                yMovement = maxAmount * 2;
            }
            if (yMovement < -maxAmount * 2)
            {
                yMovement = -maxAmount * 2;
            }
            if (xMovement > maxAmount * 2)
            {
                xMovement = maxAmount * 2;
            }
            if (xMovement < -maxAmount * 2)
            {
                xMovement = -maxAmount * 2;
            }
            Quaternion rotation = Quaternion.Euler(def.x + yMovement, def.y + Input.GetAxis("Mouse X"), def.z + xMovement * 25);
            // The 0.3 factor makes the rotation ease more slowly than the position, which uses
            // smooth × 1 or × 3.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, rotation, Time.deltaTime * smooth * 0.3f);
        }
    }
    void Update()
    {
        if (!PM.enabled || !PC.enabled)
        {
            return;
        }
        else
        {
            float xTilter = -Input.GetAxis("Mouse X") * amount;
            float yTilter = -Input.GetAxis("Mouse Y") * amount;
            if (xTilter > 0.2f)
            {
                xTilter = 0.2f;
            }
            if (xTilter < -0.2f)
            {
                xTilter = -0.2f;
            }
            if (yTilter > 0.2f)
            {
                yTilter = 0.2f;
            }
            if (yTilter < -0.2f)
            {
                yTilter = -0.2f;
            }
            finalSmooth = 1;
            if (if_jumped_make_move)
            {
                // While airborne after a jump, or while velocity_below_6 is set, the object sinks
                // to −0.25 and eases toward it three times faster.
                if (!PM.landedafterjump || PM.velocity_below_6)
                {
                    finalSmooth = 3;
                    yTilter = -0.25f;
                }
            }
            // Horizontal offset is Mouse X divided by 10 and unclamped. Only the vertical tilt is
            // limited.
            Vector3 newPosition = new Vector3(def.x - Input.GetAxis("Mouse X") / 10, def.y + yTilter, def.z);
            transform.localPosition = Vector3.Lerp(transform.localPosition, newPosition, Time.deltaTime * smooth * finalSmooth);
        }
    }
}
