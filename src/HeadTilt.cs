/*
 * Eases the head transform each frame toward one pose chosen from standing, walking, running,
 * leaning on the Rewired peaking axis, or a short damage jolt. Damage flags take priority. Leaning
 * applies only while the leaning flag is set and the leaned-to side reports clear. DamageDelayed
 * blocks both damage calls for 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;


public class HeadTilt : MonoBehaviour
{
    public bool can_have_damage = true;

    public Transform headT;

    public PlayerMotorBehavior PMB;
    public PlayerScript PS;

    public Vector3 position_normal;
    public Vector3 position_walk;
    public Vector3 position_run;

    public Quaternion normal_rotation;

    public Vector3 position_feel_damage;
    public Vector3 position_feel_damage_weak;
    public bool feel_damage;
    public bool feel_damage_weak;

    public AudioSource feel_sound;

    public Quaternion rotation_run;

    public Vector3 position_tilt_left;
    public Vector3 position_tilt_right;
    public Quaternion rotation_tilt_left;
    public Quaternion rotation_tilt_right;

    float feel_damage_timer;

    Player rewiredPlayer;

    public Quaternion normal_rot;

    void Start()
    {
        rewiredPlayer = ReInput.players.GetPlayer(0);
    }

    /// <summary>
    /// Overlapping calls each restore the flag after their own 2 s, so the earliest one to finish
    /// re-enables damage.
    /// </summary>
    public void DamageDelayed()
    {
        StartCoroutine(DamageDelay());
    }
    public IEnumerator DamageDelay()
    {
        can_have_damage = false;
        yield return new WaitForSeconds(2);
        can_have_damage = true;
    }

    public void FeelDamage()
    {
        if (can_have_damage)
        {
            feel_sound.Play();
            feel_damage_timer = 0;
            feel_damage = true;
        }
    }
    public void FeelDamageWeak()
    {
        if (can_have_damage)
        {
            // Starting the timer at 0.2 makes the weak jolt last about 0.3 s, compared with 0.5 s
            // for the full one.
            feel_damage_timer = 0.2f;
            feel_damage_weak = true;
        }
    }

    private void Update()
    {
        // For an axis value in -1 to 1, this gives up to 8° of roll and a sideways offset of up to
        // 0.5 at a fixed height of 0.8.
        Quaternion newRot = Quaternion.Euler(0, 0, rewiredPlayer.GetAxis("peaking") * 8);
        Vector3 newLocalPos = new Vector3(-(rewiredPlayer.GetAxis("peaking") / 2f), 0.8f, 0);

        if (!feel_damage && !feel_damage_weak)
        {
            // The lean branch needs both a nonzero axis and the leaning flag; otherwise the pose
            // depends on the movement state.
            if (rewiredPlayer.GetAxis("peaking") == 0 || !PS.leaning)
            {

                if (!PMB.enabled || !PMB.isMoving)
                {
                    headT.localPosition = Vector3.Lerp(headT.localPosition, position_normal, Time.deltaTime * 8);
                    // A rotation factor of 0.03*deltaTime closes only about 0.05% of the gap per
                    // frame at 60 fps, so the rotation changes very slowly.
                    headT.localRotation = Quaternion.Slerp(headT.localRotation, normal_rot, Time.deltaTime * 0.03f);

                }
                else
                {
                    if (PMB.isRunning)
                    {
                        headT.localRotation = Quaternion.Slerp(headT.localRotation, rotation_run, Time.deltaTime * 0.02f);
                        headT.localPosition = Vector3.Lerp(headT.localPosition, position_run, Time.deltaTime * 8);

                    }
                    else
                    {
                        headT.localRotation = Quaternion.Slerp(headT.localRotation, normal_rot, Time.deltaTime * 0.02f);
                        headT.localPosition = Vector3.Lerp(headT.localPosition, position_walk, Time.deltaTime * 8);
                    }
                }
            }
            else
            {
                // A positive axis needs leftClear and a negative one needs rightClear; leaning
                // toward a blocked side eases back to the normal pose.
                if (rewiredPlayer.GetAxis("peaking") > 0 && PS.leftClear)
                {
                    headT.localPosition = Vector3.Lerp(headT.localPosition, newLocalPos, Time.deltaTime * 3);
                    headT.localRotation = Quaternion.Slerp(headT.localRotation, newRot, Time.deltaTime * 5);
                }
                else if (rewiredPlayer.GetAxis("peaking") < 0 && PS.rightClear)
                {
                    headT.localPosition = Vector3.Lerp(headT.localPosition, newLocalPos, Time.deltaTime * 3);
                    headT.localRotation = Quaternion.Slerp(headT.localRotation, newRot, Time.deltaTime * 5);
                }
                else
                {
                    headT.localPosition = Vector3.Lerp(headT.localPosition, position_normal, Time.deltaTime * 5);
                    headT.localRotation = Quaternion.Slerp(headT.localRotation, normal_rot, Time.deltaTime * 0.03f);
                }

            }
        }
        else
        {
            feel_damage_timer += Time.deltaTime;
            // Both damage flags are cleared together when the timer passes 0.5 s, whichever one
            // started it.
            if(feel_damage_timer > 0.5f)
            {
                feel_damage_timer = 0;
                feel_damage = false;
                feel_damage_weak = false;
            }
            if (feel_damage)
            {

                // The full jolt is checked first, so it wins when both flags are set.
                headT.localPosition = Vector3.Lerp(headT.localPosition, position_feel_damage, Time.deltaTime * 8);
                headT.localRotation = Quaternion.Slerp(headT.localRotation, normal_rot, Time.deltaTime * 0.03f);
            }
            else if(feel_damage_weak)
            {
                headT.localPosition = Vector3.Lerp(headT.localPosition, position_feel_damage_weak, Time.deltaTime * 8);
                headT.localRotation = Quaternion.Slerp(headT.localRotation, normal_rot, Time.deltaTime * 0.03f);

            }

        }
    }

}
