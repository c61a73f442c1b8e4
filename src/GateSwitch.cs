/*
 * Each Use call flips one shared flag and copies it to every linked Gate's isOpen. It plays the
 * same sound, pitched up to 1.05 when opening and down to 0.9 when closing.
 */
using UnityEngine;

using Rewired;

public class GateSwitch : MonoBehaviour
{
    public Gate[] GateScripts;
    public bool isOpened;
    public AudioSource switchSound;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void Use()
    {
        isOpened = !isOpened;
        if (isOpened)
        {
            switchSound.pitch = 1.05f;
            switchSound.Play();
            foreach(Gate gateC in GateScripts)
            {
                gateC.isOpen = true;
            }
        }
        else
        {
            switchSound.pitch = 0.9f;
            switchSound.Play();
            foreach (Gate gateC in GateScripts)
            {
                gateC.isOpen = false;
            }
        }
    }
}
