/*
 * Each frame, switches the spectrum's bar height scale to runBarSize while the player motor
 * reports running, else to originalBarSize.
 */
using UnityEngine;

public class ChangeSpectrumBar : MonoBehaviour {

    public SimpleSpectrum spectrumScript;
    public PlayerMotorBehavior PMB;
    public float originalBarSize;
    public float runBarSize;
    
	void Start ()
    {
        		
	}
	
	void Update ()
    {
        //change spectrum scale when player calls Sprint
		if(PMB.isRunning)
        {
            // Assigns only on a change, not every frame.
            if(spectrumScript.barYScale != runBarSize)
            {
                spectrumScript.barYScale = runBarSize;
            }
        }
        else
        {
            if(spectrumScript.barYScale != originalBarSize)
            {
                spectrumScript.barYScale = originalBarSize;
            }
        }
	}
}
