// Stand-in for the BrisaRio input manager's BaseAxisAction: the sensitivity, dead zone and inversion an axis action
// (src's KeyAxisAction) reads.
using System;
using UnityEngine;

namespace BrisaRio.InputManager
{
    [Serializable]
    public abstract class BaseAxisAction : InputAction
    {
        [SerializeField] protected float sensivity = 1f;
        [SerializeField] protected float deadZone = 0.1f;
        [SerializeField] protected bool isInverted;

        public float Sensivity { get { return sensivity; } }
        public float DeadZone { get { return deadZone; } }
        public bool IsInverted { get { return isInverted; } }

        public void SetSensivity(float value) { sensivity = value; }
        public void SetDeadZone(float value) { deadZone = value; }
        public void SetIsInverted(bool value) { isInverted = value; }
    }
}
