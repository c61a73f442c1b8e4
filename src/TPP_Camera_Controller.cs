/*
 * Manages the third-person car camera, switching between an automatic follow camera and manual
 * mouse control. SetNewCar points both at a car, copies its TPP distance and height, and resets
 * the switch state. Any look input hands control to the manual camera once switching is allowed,
 * and the follow camera takes back over two seconds after the last look input. While the player is
 * locked onto an enemy, the manual camera targets that enemy instead. DisableTPP hides the rig and
 * restores the main exclamation camera, which Update keeps off while the rig is active.
 */
using UnityEngine;
using UnityEngine.UI;
using TurnTheGameOn.SimpleTrafficSystem;
using Cinemachine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using HighlightPlus;
using Rewired;
using Obi;
using Color = UnityEngine.Color;
using EasyRoads3Dv3;
using SensorToolkit;

public class TPP_Camera_Controller : MonoBehaviour
{
    public Player rewiredPlayer;
    float switch_cam_timer;
    bool cam_switched;
    public RHC_HovercraftCamera standard_cam_script;
    public JCGCameraControl manual_cam_control;
    PlayerScript PS;
    public Camera exclamationCameraMain;
    Transform car;
    public GameObject objActivate;
    public Camera camObj;
    public bool canSwitch;
    float switchEnableTimer;
    /// <summary>
    /// These defaults apply until SetNewCar copies the car's TPP_distance and TPP_height.
    /// </summary>
    float distX = 6;
    float heightX = 2;


    // Start is called before the first frame update
    void Start()
    {
        rewiredPlayer = ReInput.players.GetPlayer(0);
        manual_cam_control.AlwaysRotateWithMouseMovement = false;
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    public void SetNewCar(Transform carr)
    {
        car = carr;

        distX = car.GetComponent<CarController>().TPP_distance;
        heightX = car.GetComponent<CarController>().TPP_height;
        standard_cam_script.player = carr;
        manual_cam_control.Target = carr.gameObject;
        standard_cam_script.distance = distX;
        standard_cam_script.height = heightX;
        objActivate.SetActive(true);
        switch_cam_timer = 0;
        // A new car blocks manual switching until switchEnableTimer passes one second in Update.
        canSwitch = false;
        switchEnableTimer = 0;
        cam_switched = false;
        standard_cam_script.enabled = true;
        manual_cam_control.AlwaysRotateWithMouseMovement = false;
    }

    public void DisableTPP()
    {
        objActivate.SetActive(false);
        exclamationCameraMain.enabled = true;
    }
    

    // Update is called once per frame
    void Update()
    {
        if (objActivate.activeInHierarchy)
        {
            exclamationCameraMain.enabled = false;
        }

        if (!canSwitch)
        {
            switchEnableTimer += Time.deltaTime;
            if (switchEnableTimer > 1f)
            {
                switchEnableTimer = 0;
                canSwitch = true;
            }
        }

        if (!PS.lookAtEnemy)
        {
            if (rewiredPlayer.GetAxis("look_left_right") != 0 || rewiredPlayer.GetAxis("look_up_down") != 0)
            {
                if (canSwitch)
                {
                    // The timer is reset on every frame with look input, so the follow camera
                    // returns only after 2 seconds with no look input.
                    switch_cam_timer = 0;
                    cam_switched = true;
                    standard_cam_script.enabled = false;
                    manual_cam_control.AlwaysRotateWithMouseMovement = true;
                }
            }

            if (cam_switched)
            {
                switch_cam_timer += Time.deltaTime;

                if (switch_cam_timer > 2)
                {
                    switch_cam_timer = 0;
                    cam_switched = false;
                    standard_cam_script.enabled = true;
                    manual_cam_control.AlwaysRotateWithMouseMovement = false;
                }
            }
        }
        else
        {
            // An enemy lock overrides both camera modes every frame and keeps the manual camera
            // from rotating with the mouse.
            standard_cam_script.enabled = false;
            manual_cam_control.Target = PS.enemyT.gameObject;
            manual_cam_control.AlwaysRotateWithMouseMovement = false;
        }
    }
}
