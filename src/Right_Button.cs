/*
 * A connection button in the voltage minigame. Hovering previews its connection on the current
 * left button, leaving clears the preview, and the first click commits it through
 * Voltage_Minigame.SetButton and locks this button until a reset.
 */
using UnityEngine;

public class Right_Button : MonoBehaviour
{
    public int connectionNr;
    public bool wasPicked;
    public Voltage_Minigame minigameScript;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnEntered()
    {
        if (!wasPicked)
        {
            minigameScript.ConnectionSelected(connectionNr);
        }
    }

    public void OnExited()
    {
        minigameScript.ConnectionsOff();
    }

    public void OnClickedd()
    {
        if (!wasPicked)
        {
            wasPicked = true;
            minigameScript.SetButton(connectionNr);
        }
    }
}
