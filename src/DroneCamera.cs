/*
 * Thin subclasses that run inherited camera, movement and propeller routines from Unity's
 * per-frame and physics loops. Each subclass calls only its base Awake during setup. DroneCamera
 * updates the camera and scroll in FixedUpdate and picks the controlled drone in Update.
 * DroneMovement reads velocity, clamps speed and applies input settings in FixedUpdate before its
 * movement steps.
 */
using DroneController.CameraMovement;
using DroneController.Physics;
using DroneController.Propelers;
using Rewired;
using UnityEngine;

public class DroneCamera : DroneController.CameraMovement.CameraScript
{
    public override void Awake()
    {
        base.Awake();    
    }

    private void FixedUpdate()
    {
        FPVTPSCamera();
        ScrollMath();
    }

    private void Update()
    {
        PickDroneToControl();
    }
}

public class DroneMovement : DroneMovementScript
{
    public override void Awake()
    {
        base.Awake();
    }
    
    private void FixedUpdate()
    {
        GetVelocity();
        ClampingSpeedValues();
        SettingControllerToInputSettings();
        // When FlightRecorderOverride is set, the movement, rotation and hover steps are skipped,
        // but velocity reading, clamping and input setup still run every physics step.
        if (!FlightRecorderOverride) {
            MovementUpDown();
            MovementLeftRight();
            Rotation();
            MovementForward();
            BasicDroneHoverAndRotation();
        }
    }
    
    private void Update()
    {
        RotationUpdateLoop_TrickRotation();
        Animations();
        DroneSound();
        CameraCorrectPickAndTranslatingInputToWSAD();
    }
}

public class DronePropelers : TornerelScript
{
    public override void Awake()
    {
        base.Awake();
    }

    void Update()
    {
        RotationInputs();
        RotationDifferentials();
    }
}
