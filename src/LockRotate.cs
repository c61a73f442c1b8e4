/*
 * Turns the lock with the horizontal mouse position while the lockpick master is not quitting.
 */
using UnityEngine;

public class LockRotate : MonoBehaviour {

    public Camera camera;
    public float speed;
    public Vector3 mousePosition;
    private Vector3 direction;
    private float distanceFromObject;

    public CalsaTia.GalmeNixLockpickMaster masterScript;
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!masterScript.isQuitting)
        {
            // The cursor's screen fraction times 1.25 is clamped to 0.3..0.9, giving -108 to -324
            // degrees about Z. A cursor at mid-screen gives 0.625, which is -225 degrees.
            transform.eulerAngles = -Vector3.forward * 360 * Mathf.Clamp(Input.mousePosition.x / Screen.width * 1.25f, 0.3f, 0.9f);
            transform.eulerAngles = Vector3.forward * Mathf.Clamp(0, transform.eulerAngles.z, 0);
        }
	}
}
