/*
 * Orbits the camera around a target at a set distance, rebuilding its position each frame from a
 * yaw, a pitch and a distance. Start takes Rewired player 0 and the PlayerScript's camera
 * behavior, which later supplies mouse sensitivity. Update does nothing while time is paused.
 * Otherwise, rotation input (when enabled and the player can drive) changes yaw and pitch, then
 * the position is recomputed and an optional callback runs.
 */
using UnityEngine;
using Rewired;

public class JCGCameraControl : MonoBehaviour
{
	// Set in inspector
    public Player rewiredPlayer;
    private PlayerCameraBehavior PCB;

	public bool EnableControls = true;
	public GameObject Target;
	public float MaxDistance = 400.0f;
	public float MinDistance = 100.0f;
	public float StartDistance = 200.0f;
	public float RotationSpeed = 90.0f;	//controls how fast the camera will rotate around x and y axis
	public float ScrollSpeed = 50.0f;
	[Range(-89.0f, 89.0f)]
	public float MaxAngle = 70.0f;
	[Range(-89.0f, 89.0f)]
	public float MinAngle = 10.0f;
	public int MouseButton = 1; // 0 = left, 1 = right, 2 = middle
	
	// Set at runtime
	private float currentDistance;
    public bool UseRotationMultipler1;
    public bool UseRotationMultipler2;
    public static float RotationMultiplier1 = 1f;
    public static float RotationMultiplier2 = 1f;
    public float xMovement;
	public float yMovement;
	public bool ReverseScrollDirection;
	public bool AlwaysRotateWithMouseMovement;
	private Quaternion rotation;
	private bool initialized;
    /// <summary>
    /// Starting at 10 makes the first missing-target frame log at once, then again every 10
    /// seconds.
    /// </summary>
    private float timeSinceLastWarningAboutMissingTarget = 10f;

    public bool UseLateUpdate = true;
    public delegate void CallDelegateAfterPositionUpdate();
	public CallDelegateAfterPositionUpdate CallAfterPositionUpdate;

    public bool DisableLogging;
    PlayerScript PS;

	// Use this for initialization
	void Start () 
	{
        rewiredPlayer = ReInput.players.GetPlayer(0);
        this.currentDistance = this.StartDistance;
		// Pitch begins at the lowest allowed angle.
		this.yMovement = this.MinAngle;
        PS = FindObjectOfType<PlayerScript>();
        PCB = PS.PCB;
        this.initialized = true;
	}

	// Called when enable or disabled
	void OnEnable()
	{
		// With no parent, the camera's world position comes only from the target.
		transform.parent = null;
		if(this.initialized)
		{
			updatePosition();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(Time.timeScale > 0.0f)
		{
			masterUpdate();
		}
	}

	void masterUpdate()
	{
		// Test self
		if(this.Target == null)
		{
			if(!DisableLogging)
			{
				timeSinceLastWarningAboutMissingTarget += Time.deltaTime;
				if(timeSinceLastWarningAboutMissingTarget >= 10f)
				{
					Debug.Log("JCGCameraControl.cs needs a Target");
					timeSinceLastWarningAboutMissingTarget = 0f;
				}
			}

			return;
		}

		if(EnableControls)
		{
            // This replaces the inspector value every frame: for example, a sensitivity of 2 gives
            // a speed of 80.
            RotationSpeed = PCB.mouseSensitivity * 40f;
            if (AlwaysRotateWithMouseMovement && PS.can_drive_car)
            {
                this.doRotation();
            }
		}

		//set position
        this.updatePosition();

		//this is used if something needs to access the camera very accurately.
		if(CallAfterPositionUpdate != null)
		{
			CallAfterPositionUpdate();
		}
	}

	void updatePosition()
	{
		// Example: pitch 10, yaw 0 and distance 200 place the camera about 197 units behind the
		// target and 34.7 units above it.
		this.rotation = Quaternion.Euler(this.yMovement, this.xMovement, 0.0f);
		Vector3 negativeDistance = new Vector3(0.0f, 0.0f, -this.currentDistance);
		Vector3 position = this.rotation * negativeDistance + this.Target.transform.position;
		
		transform.position = position;
        transform.LookAt(Target.transform, Vector3.up);
    }

	void doRotation()
	{
		{
            // If both flags are set, the first multiplier wins; the multipliers are static, so
            // every instance shares them.
            float mult = 1f;
            if (UseRotationMultipler1)
            {
                mult = RotationMultiplier1;
            }
            else if (UseRotationMultipler2)
            {
                mult = RotationMultiplier2;
            }

            // With an axis value of 1, a speed of 80 and a multiplier of 1, yaw grows by 1.6
            // degrees per call.
            this.xMovement += rewiredPlayer.GetAxis("look_left_right") * this.RotationSpeed * mult * 0.02f;
			this.yMovement -= rewiredPlayer.GetAxis("look_up_down") * this.RotationSpeed * mult * 0.02f;

			if(this.yMovement > this.MaxAngle)
			{
				this.yMovement = this.MaxAngle;
			}
			
			// This check runs last, so if MinAngle exceeds MaxAngle, pitch ends at MinAngle.
			if(this.yMovement < this.MinAngle)
			{
				this.yMovement = this.MinAngle;
			}
		}
	}

	void zoom()
	{
		// Scrolling up lowers the distance unless the direction is reversed; the result is then
		// clamped to MinDistance through MaxDistance.
		float axis = Input.GetAxis("Mouse ScrollWheel");
		
		if(this.ReverseScrollDirection)
		{
			this.currentDistance += axis * this.ScrollSpeed;
		}
		else
		{
			this.currentDistance += -axis * this.ScrollSpeed;
		}

		if(this.currentDistance > this.MaxDistance)
		{
			this.currentDistance = this.MaxDistance;
		}
		
		if(this.currentDistance < this.MinDistance)
		{
			this.currentDistance = this.MinDistance;
		}
	}
}
