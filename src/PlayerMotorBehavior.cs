// The player's first-person movement: walks, runs, crouches and jumps the CharacterController from the
// movement keys (W/A/S/D axes, LeftShift run, LeftControl crouch toggle, Space jump) while enabled.
using UnityEngine;

public class PlayerMotorBehavior : MonoBehaviour
{
    public bool canMove = true;
    public bool canRun = true;
    public bool canJump = true;
    public bool canCrouch = true;

    public float moveSpeed = 3.5f;
    public float crouchSpeed = 1.75f;
    public float runSpeed = 6f;
    public float jumpSpeed = 5f;
    public float gravity = 20f;
    // Controller height when crouched; the standing height is read at Awake.
    public float crouchHeight = 1f;

    public bool isMoving;
    public bool isRunning;
    public bool isCrouching;
    public bool landedafterjump = true;
    /// <summary>
    /// True once the player falls faster than 6 m/s, measured after this frame's gravity.
    /// </summary>
    public bool velocity_below_6;

    // Run speed multiplier: 1 when rested, falls while running down to minExhausted, recovers otherwise.
    public float exhaustedSpeed = 1f;
    public float minExhausted = 0.5f;
    public float exhaustDrain = 0.06f;
    public float exhaustRecover = 0.12f;
    // Agility skill: each level runs 10 % faster and tires a third slower.
    public int agility_level;

    CharacterController cc;
    float verticalSpeed;
    float standHeight;
    Vector3 standCenter;

    void Awake()
    {
        cc = GetComponent<CharacterController>();
        if (cc != null)
        {
            standHeight = cc.height;
            standCenter = cc.center;
        }
    }

    /// <summary>
    /// Clears the motion flags so head bob and running don't persist for a disabled motor.
    /// </summary>
    void OnDisable()
    {
        isMoving = false;
        isRunning = false;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        // A paused game (zero delta) returns before any input or flag changes.
        if (dt <= 0f)
        {
            return;
        }
        Vector3 input = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        if (input.sqrMagnitude > 1f)
        {
            // W+D gives a length of about 1.41; normalising keeps diagonal moves no faster than
            // straight ones.
            input.Normalize();
        }
        bool wantsMove = canMove && input.sqrMagnitude > 0.01f;
        // Read before this frame's Move, so it reflects last frame's contact; no controller counts
        // as grounded.
        bool grounded = cc == null || cc.isGrounded;

        if (canCrouch && canMove && Input.GetKeyDown(KeyCode.LeftControl))
        {
            isCrouching = !isCrouching;
        }
        // Running needs forward input (z above 0) plus Shift, and cancels any crouch.
        isRunning = wantsMove && canRun && input.z > 0f && Input.GetKey(KeyCode.LeftShift);
        if (isRunning)
        {
            isCrouching = false;
        }
        isMoving = wantsMove;

        float agility = 1f + 0.5f * agility_level;
        if (isRunning)
        {
            // With drain 0.06 at level 0, running brings the multiplier from 1 to 0.5 in about 8.3
            // s; recovery at 0.12 per second takes about 4.2 s.
            exhaustedSpeed = Mathf.Max(minExhausted, exhaustedSpeed - exhaustDrain / agility * dt);
        }
        else
        {
            exhaustedSpeed = Mathf.Min(1f, exhaustedSpeed + exhaustRecover * dt);
        }

        float speed = isCrouching ? crouchSpeed : moveSpeed;
        if (isRunning)
        {
            // At level 0 and multiplier 0.5, 6 × 0.5 = 3 is below 3.5, so the speed stays at
            // moveSpeed: a tired run never falls below walking.
            speed = Mathf.Max(moveSpeed, runSpeed * (1f + 0.1f * agility_level) * exhaustedSpeed);
        }
        Vector3 move = wantsMove ? transform.TransformDirection(input) : Vector3.zero;
        move.y = 0f;
        // Partial stick input (magnitude below 1) gives proportionally less speed.
        move = move.normalized * Mathf.Min(1f, input.magnitude) * speed;

        // Flags and exhaustion still update without an active controller; only movement stops.
        if (cc == null || !cc.enabled || !cc.gameObject.activeInHierarchy)
        {
            return;
        }
        // Crouching eases the controller down to crouchHeight, keeping its feet where they were.
        float h = Mathf.MoveTowards(cc.height, isCrouching ? crouchHeight : standHeight, dt * 4f);
        if (h != cc.height)
        {
            // With standHeight 2, centre y 1 and h 1, the centre drops to 0.5, so the bottom stays
            // at 0.
            cc.center = standCenter - new Vector3(0f, (standHeight - h) * 0.5f, 0f);
            cc.height = h;
        }

        if (grounded)
        {
            if (canJump && canMove && !isCrouching && Input.GetKeyDown(KeyCode.Space))
            {
                verticalSpeed = jumpSpeed;
                landedafterjump = false;
            }
            else if (verticalSpeed < 0f)
            {
                // A small downward speed keeps the controller pressed to the ground so isGrounded
                // stays true.
                verticalSpeed = -0.5f;
            }
        }
        verticalSpeed -= gravity * dt;
        velocity_below_6 = verticalSpeed < -6f;
        cc.Move((move + Vector3.up * verticalSpeed) * dt);
        // Walking off a ledge also clears landedafterjump; it turns true again only on ground
        // while moving down, which the camera's landing dip watches for.
        if (cc.isGrounded && verticalSpeed < 0f)
        {
            landedafterjump = true;
        }
        else if (!cc.isGrounded)
        {
            landedafterjump = false;
        }
    }
}
