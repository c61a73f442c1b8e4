/*
 * Animates a signal device and vehicle lights from input. A red halo and its material blink every
 * 0.25 seconds from Start. The middle mouse button stops the red blink, plays the signal_hijacked
 * animation and starts a green blink every 0.5 seconds. The G key fades both front lights up and
 * blinks the back lights a few times. The materials are changed in place, so every renderer that
 * shares them changes too.
 */
using UnityEngine;

public class SignalHijacker : MonoBehaviour 
{
	public Animation signalHijackAnim;

	public Material matRed;
	public GameObject haloRed;
	public Material matGreen;
	public GameObject haloGreen;

	private bool redBeep;
	private float beepTimer1;
	private bool greenBeep;
	private float beepTimer2;

	public bool frontlightsOn;
	public bool backlightsBlink;
	private float backlightsBlinkF;
	private int blinkTimes;
	public Material taillight;
	public GameObject[] backlights;
	public Light[] lightsFront;

	void Start () 
	{
		redBeep = true;
	}
	
	void Update () 
	{
		if (backlightsBlink == true)
		{
			// Each 0.15 second tick toggles both back lights and the taillight emission while
			// blinkTimes is under 5. The tick that reaches 5 turns them off and ends the blink, so
			// a run that starts from zero gives four toggles.
			backlightsBlinkF += Time.deltaTime;

			if (backlightsBlinkF > 0.15f)
			{
				backlightsBlinkF = 0;
				blinkTimes += 1;

				if (blinkTimes < 5)
				{
					if (backlights [0].activeInHierarchy == true)
					{
						backlights [0].SetActive (false);
						backlights [1].SetActive (false);
						taillight.SetColor ("_EmissionColor", Color.black);
					}

					else
					{
						backlights [0].SetActive (true);
						backlights [1].SetActive (true);
						taillight.SetColor ("_EmissionColor", Color.red);
					}
				}

				else
				{
					backlightsBlink = false;
					backlights [0].SetActive (false);
					backlights [1].SetActive (false);
					taillight.SetColor ("_EmissionColor", Color.black);
				}
			}
		}

		if (frontlightsOn == true)
		{
			// Intensity climbs by a third per second until it reaches 0.5, about 1.5 seconds from
			// zero. Lights already at 0.5 or above are left alone.
			if (lightsFront [0].intensity < 0.5f)
			{
				lightsFront [0].intensity += Time.deltaTime / 3;
				lightsFront [1].intensity += Time.deltaTime / 3;
			}
		}


		if (redBeep == true)
		{
			beepTimer1 += Time.deltaTime;

			if (beepTimer1 > 0.25f)
			{
				beepTimer1 = 0;

				if (haloRed.activeInHierarchy == true)
				{
					haloRed.SetActive (false);
					matRed.SetColor("_EmissionColor", Color.black);
				}

				else
				{
					haloRed.SetActive (true);
					matRed.SetColor("_EmissionColor", Color.red);
				}
			}
		}


		if (Input.GetMouseButtonDown (2))
		{
			redBeep = false;
			greenBeep = true;
			haloRed.SetActive (false);
			signalHijackAnim.Play ("signal_hijacked");
			matRed.SetColor ("_EmissionColor", Color.black);
		}


		if (Input.GetKeyDown (KeyCode.G))
		{
			frontlightsOn = true;
			backlightsBlink = true;
			// Starting the timer at 0.15 makes the first toggle happen on the next frame rather
			// than after a full interval.
			backlightsBlinkF = 0.15f;
		}


		if (greenBeep == true)
		{
			beepTimer2 += Time.deltaTime;

			if (beepTimer2 > 0.5f)
			{
				beepTimer2 = 0;
				if (haloGreen.activeInHierarchy == true)
				{
					haloGreen.SetActive (false);
					matGreen.SetColor("_EmissionColor", Color.black);
				}
				else
				{
					haloGreen.SetActive (true);
					matGreen.SetColor("_EmissionColor", Color.green);
				}
			}
		}
	}
}
