/*
 * Trigger volume that flags the player as indoors while they stay inside it. When activateReverb
 * is set, it also switches the player's global reverb to Cave, and back to Off on exit.
 */
using UnityEngine;

public class IsInBuilding : MonoBehaviour
{
    private float addy;
    private PlayerScript PS;
    public bool activateReverb = false;
    // Use this for initialization
    void Start ()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
	}
	
    private void OnTriggerStay(Collider other)
    {
        // OnTriggerStay runs every physics step, so the indoor flag is set again even after an
        // adjacent volume's exit cleared it.
        if (other.tag == "Player")
        {
            PS.isInside = true;
            if (activateReverb)
            {
                PS.GlobalReverb.reverbPreset = AudioReverbPreset.Cave;
            }
        }
    }
    
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            PS.isInside = false;
            if (activateReverb)
            {
                PS.GlobalReverb.reverbPreset = AudioReverbPreset.Off;
            }
        }
    }
}
