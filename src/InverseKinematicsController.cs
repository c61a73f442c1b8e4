/*
 * Drives the Animator's IK pass for a character: the head looks toward the player or an assigned
 * object, and the hands are pinned to target transforms. Start caches the Animator and the object
 * tagged "Player". LookAtPlayerFor arms a timed glance that OnAnimatorIK fades in and out with
 * SmoothDamp. Within each IK pass the look weight is set in a fixed order: first the timed glance,
 * then the constant player look or lookObj. So an enabled later branch sets the weight and
 * position again. Turning ikActive off drops the right hand and look weights to zero.
 */
using UnityEngine;
[RequireComponent(typeof(Animator))]
 public class InverseKinematicsController : MonoBehaviour
{
    protected Animator animator;
    public bool ikActive = true;
    public Transform rightHandObj = null;
    public Transform leftHandObj = null;
    public Transform lookObj = null;
    public float ikLookWeight = 0.4f;
    public bool lookAtPlayer = false;
    public bool lookAtPlayerTimed = false;
    /// <summary>
    /// Absolute Time.time at which a timed glance ends. It stays zero until LookAtPlayerFor is
    /// called, so the timed branches stay idle.
    /// </summary>
    private float lookAtPlayerTime = 0f;
    private Transform Playerr;
    /// <summary>
    /// Current timed-glance look weight and its SmoothDamp velocity. Both persist across frames so
    /// the fade is continuous.
    /// </summary>
    private float smoothWeight;
    private float vel;
    /// <summary>
    /// Left hand IK weight and its velocity for the "Shocked" pose. They are reset to 0 only when
    /// ikActive is off.
    /// </summary>
    private float smoothLeftIk;
    private float velLeft;


    void Start() 
    {
        animator = GetComponent<Animator>();
        Playerr = GameObject.FindGameObjectWithTag("Player").transform;
    }

    public void LookAtPlayerFor(float lookTime)
    {
        // Example: called with 3 at time 10, this stores 13. OnAnimatorIK then eases toward 0.4
        // until 12 and back to 0 until 13.
        lookAtPlayerTime = Time.time + lookTime;
    }

    void OnAnimatorIK()
    {
        if(animator) {

            //if the IK is active, set the position and rotation directly to the goal. 
            if(ikActive) {


                // During all but the final second of the glance, the weight eases up toward 0.4
                // with a one-second smoothing time.
                if (lookAtPlayerTimed && lookAtPlayerTime -1f > Time.time)
                {
                    smoothWeight = Mathf.SmoothDamp(smoothWeight, 0.4f, ref vel, 1f);
                    animator.SetLookAtWeight(smoothWeight);
                    animator.SetLookAtPosition(Playerr.position);
                }
                else if (lookAtPlayerTimed && lookAtPlayerTime > Time.time)
                {
                    smoothWeight = Mathf.SmoothDamp(smoothWeight, 0, ref vel, 1f);
                    animator.SetLookAtWeight(smoothWeight);
                    animator.SetLookAtPosition(Playerr.position);
                }

                if (lookAtPlayer)
                {
                    animator.SetLookAtWeight(0.4f);
                    animator.SetLookAtPosition(Playerr.position);

                }
                else if (lookObj != null)
                {
                     animator.SetLookAtWeight(ikLookWeight);
                     // Aims 1.7 units above the target's pivot rather than at its base.
                     animator.SetLookAtPosition(lookObj.transform.position + new Vector3(0,1.7f, 0));
                }                

                // Set the right hand target position and rotation, if one has been assigned
                if(rightHandObj != null) {
                    animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                    animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
                    animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandObj.position);
                    animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandObj.rotation);
                }     
                
                if (leftHandObj != null)
                {
                    // The left hand follows its target only while base layer 0 is in the state
                    // named "Shocked". In any other state no left hand goal is set in this pass.
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Shocked"))
                    {
                        smoothLeftIk = Mathf.SmoothDamp(smoothLeftIk, 1f, ref velLeft, 1f);
                        animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, smoothLeftIk);
                        animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, smoothLeftIk);
                        animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandObj.position);
                        animator.SetIKRotation(AvatarIKGoal.LeftHand, leftHandObj.rotation);
                    }                
                }         
            }

            //if the IK is not active, set the position and rotation of the hand and head back to the original position
            else {                   
                smoothLeftIk = 0f;                
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0); 
                animator.SetLookAtWeight(0f);
            }
        }  
    }    
}
