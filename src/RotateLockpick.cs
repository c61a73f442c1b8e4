/*
 * Runs a lockpicking minigame. A and D sweep the pick angle rotX between -48 and 48, and holding
 * the left mouse button turns the lock angle rotZ toward 90. Past 10 degrees the turn continues
 * only while rotX stays inside a sweet-spot window. Otherwise a 0.25 s bump plays the block sound
 * and the lock drifts back. Reaching 90 unlocks, stops masterScript from quitting and calls its
 * Victory.
 */
using UnityEngine;

public class RotateLockpick : MonoBehaviour
{
    public Transform rotatePin;
    public Transform rotateLock;
    /// <summary>
    /// Starts at the upper pick limit, and ResetLock restores it there.
    /// </summary>
    private float rotX = 48;
    private float rotZ;
    private float rotMin;
    private float rotMax;
    private float rotMaxChange;
    private float rotMinChange;
    private bool bumpBack;
    private float bumpFloat;
    public AudioSource rotateSound;
    public AudioSource blockSound;
    public AudioSource unlockSound;
    private bool unlocked;
    public MediumLockBMaster masterScript;
    void OnEnable()
    {
        
    }

    /// <summary>
    /// Must be called with the sweet-spot bounds before an attempt; it also clears unlocked so
    /// input is accepted again.
    /// </summary>
    public void ResetLock(float rotMinn, float rotMaxx)
    {
        rotMin = rotMinn;
        rotMax = rotMaxx;

        rotX = 48;
        rotZ = 0;
        unlocked = false;
    }
    // Update is called once per frame
    void Update()
    {
        rotatePin.localRotation = Quaternion.Lerp(rotatePin.localRotation, Quaternion.Euler(rotX, 258, 245), Time.deltaTime * 25);
        rotateLock.localRotation = Quaternion.Lerp(rotateLock.localRotation, Quaternion.Euler(0, 0, rotZ), Time.deltaTime * 15);
        // Both window ends climb as the lock turns, the lower one faster. With rotMin 10 and
        // rotMax 20, rotZ 35 gives 17 to 21, but rotZ 70 gives 24 to 22, which is empty. By 90 the
        // window has shrunk by about 15.4, so a narrower starting window cannot be completed.
        rotMaxChange = rotMax + rotZ / 35;
        rotMinChange = rotMin + rotZ / 5f;

        if (bumpBack)
        {
            bumpFloat += Time.deltaTime;
            if (!blockSound.isPlaying)
            {
                blockSound.Play();
            }

            if (bumpFloat > 0.25f)
            {
                blockSound.Stop();
                bumpFloat = 0;
                bumpBack = false;
            }
        }

        // At 50 degrees per second an uninterrupted turn takes 1.8 s; during a bump the else
        // branch runs even with the button held.
        if (Input.GetMouseButton(0) && bumpBack == false && unlocked == false)
        {
            if (rotZ < 90)
            {
                rotZ += Time.deltaTime * 50;
                if (rotateSound.volume < 0.6f)
                {
                    rotateSound.volume += Time.deltaTime * 5;
                }

                // The first 10 degrees turn freely regardless of pick angle.
                if (rotZ > 10 && !(rotX >= rotMinChange && rotX <= rotMaxChange))
                {
                    bumpFloat = 0;
                    bumpBack = true;
                }
            }
            else
            {
                unlocked = true;
                masterScript.canQuit = false;
                unlockSound.Play();
                masterScript.Victory();
            }
        }
        else
        {
            if (rotateSound.volume > 0)
            {
                rotateSound.volume = 0;
            }

            // On release the lock springs back at 80 per second, or 50 during a bump, which costs
            // 12.5 degrees over its 0.25 s.
            if (rotZ > 0)
            {
                if (unlocked == false)
                {
                    if (bumpBack == false)
                    {
                        rotZ -= Time.deltaTime * 80;
                    }
                    else
                    {
                        rotZ -= Time.deltaTime * 50;
                    }
                }
            }
        }

        // Negative angles are clamped only once the bump has ended.
        if (bumpBack == false && rotZ < 0)
        {
            rotZ = 0;
        }

        if (unlocked == false)
        {
            // The pick moves 60 degrees per second and stops moving once it passes either 48
            // limit.
            if (Input.GetKey(KeyCode.A) && rotX > -48)
            {
                rotX -= Time.deltaTime * 60;
            }

            if (Input.GetKey(KeyCode.D) && rotX < 48)
            {
                rotX += Time.deltaTime * 60;
            }
        }
    }
}
