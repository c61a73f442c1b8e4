/*
 * Moves the player through a window in two timed stages. UseWindow freezes movement and camera
 * input, clears any crouch and plays a random climbing sound. GetIn then sets moving1 for 0.4
 * seconds and moving2 for 0.8 seconds, while Update eases the player toward Move1 and then Move2
 * and crossfades the climb animations. Afterwards control is restored and the earlier crouch is
 * reapplied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowUse : MonoBehaviour
{

    public Transform Move1;
    public Transform Move2;
    public PlayerScript PS;
    public Transform playerTransform;
    bool moving1, moving2;
    public Transform camObj;

    public AudioClip[] MovementSound;
    void Start()
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        PS = playerTransform.gameObject.GetComponent<PlayerScript>();
        camObj = PS.cam;
        rotatePlayer = Quaternion.EulerAngles(0, rotateY, 0);
        
    }

    Quaternion rotatePlayer;
    public float rotateY;

    bool wasCrouch;
    public void UseWindow()
    {
        wasCrouch = PS.PMB.isCrouching;
        PS.hideHands = true;
        PS.PMB.isCrouching = false;
        
        PS.PMB.enabled = false;
        PS.PCB.enabled = false;
        PS.StartCameraStraight();

        // An empty array skips the sound. Random.Range with int arguments excludes the upper
        // bound, so the index runs from 0 to Length-1.
        if (MovementSound.Length != 0)
        {
            PS.DisposableAudio.volume = 0.6f;
            PS.DisposableAudio.clip = MovementSound[Random.Range(0, MovementSound.Length)];
            PS.DisposableAudio.Play();
        }

        StartCoroutine(GetIn());
    }

    public IEnumerator GetIn()
    {
        moving1 = true;
        yield return new WaitForSeconds(0.4f);
        moving1 = false;
        moving2 = true;
        yield return new WaitForSeconds(0.8f);
        PS.straightenCamera = false;
        moving2 = false;
        PS.PMB.enabled = true;
        // The camera rotation is reset before camera control is re-enabled.
        PS.PCB.ResetCamRot();
        PS.PCB.enabled = true;
        if (wasCrouch)
        {
            PS.PMB.isCrouching = true;
        }

        PS.hideHands = false;
    }

    public void Update()
    {
        if (moving1 || moving2)
        {
            PS.fovAnim.CrossFade("EnterWindowFOV", 0.3f);
            PS.CamAnim.CrossFade("ClimbWindow", 0.3f);
        }
        
        if (moving1)
        {
            playerTransform.position = Vector3.Lerp(playerTransform.position, Move1.transform.position, Time.deltaTime * 1.5f);
        }

        if (moving2)
        {
            playerTransform.position = Vector3.Lerp(playerTransform.position, Move2.transform.position, Time.deltaTime * 3);
        }
    }
}
