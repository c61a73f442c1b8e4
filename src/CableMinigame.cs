/*
 * Opens and closes the cable minigame panel, switching the player's cable mode and giving the
 * panel the wheel to unlock on success.
 */
using UnityEngine;

public class CableMinigame : MonoBehaviour
{
    public CablesMinigame mainScript;

    public PlayerScript PS;

    public bool isOn;
    // Use this for initialization
    void Start()
    {

    }

    public void QuitIt()
    {
        isOn = false;
        mainScript.gameObject.SetActive(false);
        PS.CablesDisable();
    }

    public void StartMinigame(SteeringWheel wheelScript)
    {
        PS.CablesEnable();
        isOn = true;
        mainScript.gameObject.SetActive(true);
        mainScript.car_wheel = wheelScript;
    }
    // Update is called once per frame
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (isOn)
            {
                // E only quits while the panel is not redrawing its sequence or spawning sparks.
                if (!mainScript.resetting && !mainScript.createSparks)
                {
                    QuitIt();
                }
            }
        }
    }
}
