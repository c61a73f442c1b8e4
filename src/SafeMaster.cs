/*
 * Runs the dial minigame for whichever SafeCrack called StartCracking. Each frame Update reads the
 * rotate buttons, moves rotationX within 0 to 90 with wraparound, and walks currentNumerRotate
 * through three stages; a stage clears when the rounded dial equals its number while turning in
 * the direction RotationAllow names. Turning the wrong way away from the last cleared number calls
 * FailIt, which resets progress and eases the dial back. After the third number a 0.5 s wait leads
 * to Success, which unlocks the safe unless the tutorial is showing, and QuitIt closes the view a
 * second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VLB;
using Cinemachine;
using UnityEngine.UI;
using TMPro;

public class SafeMaster : MonoBehaviour
{
	public Camera crackCamera;
	public PlayerScript PS;
	public bool isEnabled;
	public GameObject RotateLock;
	public bool rotating;
	Quaternion RotateNew;
	Quaternion saveRot;
	public AudioSource SafeTurn;
	public float rotationX;
	public int currentNr;
	public Text currentNrTxt;
	public int currentRotation;
	public bool rotationSwitch;
	/// <summary>
	/// Uses the same codes as currentRotation: 1 for rotate_right, which lowers rotationX, and 0
	/// for rotate_left, which raises it.
	/// </summary>
	public int RotationAllow = 1;
	public int FirstRotationNr;
	public int SecondRotationNr;
	public int ThirdRotationNr;
	/// <summary>
	/// Stage counter: 0, 1 and 2 while seeking the first, second and third number, 3 once all are
	/// found.
	/// </summary>
	public int currentNumerRotate;
	public AudioSource Click;
	public AudioSource Fail;
	bool clicked;
    public Image[] Checkmarks;
	public bool hasToRotateBack;
	bool succeded;
	bool waitToSuccess;
	float waitS;
    public Image[] Arrows;
    /// <summary>
    /// Cleared for 0.125 s by AllowFaill after each stage hit or failure, so FailIt calls in that
    /// window do nothing.
    /// </summary>
    bool allowFail = true;
    public SafeCrack SC;
    float rotateSpeed = 9f;
    public float safeVolume = 0.5f;
    public SimpleSpectrum spectrumScript;
	float rotateTime;
    public Text[] safeNrTxt;
    public string[] safeNrString;
	/// <summary>
	/// Multiplier of 0.3 for the first 0.5 s a rotate button is held, then 1; the timer restarts
	/// when both buttons are released.
	/// </summary>
	float rotate_slowdown;
	float rotate_slowdown_timer;
	bool resetting;
	public GameObject tutorialObj;
	public GameObject tutorialRight;
	public GameObject tutorialLeft;

	void Start()
	{
		saveRot = RotateLock.transform.rotation;
		rotationX = 90f;
        // A zero duration hides both arrows at once before the first frame.
        Arrows[0].CrossFadeAlpha(0f, 0f, true);
        Arrows[1].CrossFadeAlpha(0f, 0f, true);
    }

	/// <summary>
	/// While resetting is true, Update blends RotateLock back to its start rotation and ignores
	/// rotate input and the interact button; rotationX jumps to 90 at once.
	/// </summary>
	public IEnumerator ResetIE()
	{
		resetting = true;
		rotationX = 90;
		yield return new WaitForSeconds(0.5f);
        resetting = false;
    }

	public void ResetLock()
	{
		StartCoroutine(ResetIE());
	}

	public void FailIt()
    {
		// allowFail keeps consecutive frames of a held wrong turn from failing again within 0.125
		// s.
		if (allowFail)
		{
			waitToSuccess = false;
			waitS = 0f;
			StartCoroutine(AllowFaill());
			currentNumerRotate = 0;
			Checkmarks[0].enabled = false;
			Checkmarks[1].enabled = false;
			Checkmarks[2].enabled = false;
			clicked = false;
			RotationAllow = 1;
			ResetLock();

			// The fail sound and the noise count only rise when the sound is not already playing,
			// so a held wrong turn adds noise once per playback.
			if (!Fail.isPlaying)
			{
				Fail.Play();
				PS.MakeNoise++;
			}
		}
    }

    public IEnumerator AllowFaill()
    {
		allowFail = false;
		yield return new WaitForSeconds(0.125f);
        allowFail = true;
    }

	public void Success()
	{
		waitToSuccess = false;
        succeded = true;
        SafeTurn.volume = 0f;

		// With the tutorial object active the safe stays locked, though the view still closes.
		if (!tutorialObj.activeInHierarchy)
		{
            SC.UnlockSafe();
        }

        StartCoroutine(QuitIt());
    }

    /// <summary>
    /// Waits a second so the last click and checkmarks stay visible, then closes the view and
    /// clears the stage state for the next StartCracking.
    /// </summary>
    public IEnumerator QuitIt()
    {
        yield return new WaitForSeconds(1f);
        StopCracking();
        currentNumerRotate = 0;
        Checkmarks[0].enabled = false;
        Checkmarks[1].enabled = false;
        Checkmarks[2].enabled = false;
        clicked = false;
        RotationAllow = 1;
		succeded = false;
		waitToSuccess = false;
		waitS = 0f;
    }

    void Update()
	{
		if (resetting)
		{
			RotateLock.transform.rotation = Quaternion.Lerp(RotateLock.transform.rotation, saveRot, Time.deltaTime * 15f);
		}

        // Leaving is blocked while the dial resets or while the success wait runs.
        if (PS.rewiredPlayer.GetButtonDown("interact") && isEnabled && !resetting && !waitToSuccess)
        {
            StopCracking();
        }

		if (isEnabled && !succeded)
		{

            // Taken before this frame's movement, so stage and fail checks compare the dial as it
            // stood at the frame start.
            int roundedNr = Mathf.RoundToInt(rotationX);
            // The SafeCrack texts receive each solved number as its stage clears, so the labels
            // fill in as the stages pass.
            safeNrTxt[0].text = SC.DisplayTxts[0];
            safeNrTxt[1].text = SC.DisplayTxts[1];
            safeNrTxt[2].text = SC.DisplayTxts[2];

            if (!waitToSuccess)
            {
                // Arrows[0] and the left prompt belong to code 0, Arrows[1] and the right prompt
                // to code 1; during the success wait both are hidden.
                if (RotationAllow == 0)
                {
                    Arrows[0].CrossFadeAlpha(1f, 0.2f, true);
                    Arrows[1].CrossFadeAlpha(0f, 0.2f, true);
                    tutorialRight.SetActive(false);
                    tutorialLeft.SetActive(true);
                }

                if (RotationAllow == 1)
                {
                    Arrows[1].CrossFadeAlpha(1f, 0.2f, true);
                    Arrows[0].CrossFadeAlpha(0f, 0.2f, true);
                    tutorialRight.SetActive(true);
                    tutorialLeft.SetActive(false);
                }
            }
            else
            {
                Arrows[1].CrossFadeAlpha(0f, 0.2f, true);
                Arrows[0].CrossFadeAlpha(0f, 0.2f, true);
                tutorialRight.SetActive(false);
                tutorialLeft.SetActive(false);
            }

			if (waitToSuccess)
			{
				waitS += Time.deltaTime;
                if (waitS > 0.5f)
                {
                    waitS = 0f;
                    waitToSuccess = false;
                    Success();
                }
			}

			// Within this class safeVolume is only assigned the literals 0.9f or 0.3f, so the
			// exact comparison picks the near-target state for the taller spectrum bars.
			if (safeVolume == 0.9f)
			{
				spectrumScript.barYScale = 60f;
			}else
			{
				spectrumScript.barYScale = 25f;
			}

			if (currentNumerRotate == 0)
			{

				if (currentRotation == 1 && !hasToRotateBack)
				{
					// The strict bounds give a window of four either side: with FirstRotationNr 40
					// the louder, higher turn sound plays from 36 to 44.
					if (roundedNr > FirstRotationNr - 5 && roundedNr < FirstRotationNr + 5)
					{
						safeVolume = 0.9f;
						SafeTurn.pitch = 1.4f;
					}
					else
					{
						safeVolume = 0.3f;
						SafeTurn.pitch = 1f;
					}

					// Example: holding rotate_right from 50 toward 40 clears the first stage on
					// the first frame the dial rounds to 40; RotationAllow then becomes 0, asking
					// for a left turn.
					if (roundedNr == FirstRotationNr)
					{
						StartCoroutine(AllowFaill());
						currentNumerRotate += 1;
						Click.Play();
						Checkmarks[0].enabled = true;
						safeVolume = 0.3f;
						SafeTurn.pitch = 1f;
						RotationAllow = 0;
						SC.DisplayTxts[0] = FirstRotationNr.ToString();
					}
				}else
				{
					safeVolume = 0.3f;
					SafeTurn.pitch = 1f;
                }
			}

			if (currentNumerRotate == 1)
			{

				if (currentRotation == 0 && !hasToRotateBack)
				{
					// Window of three either side of the second number.
					if (roundedNr > SecondRotationNr - 4 && roundedNr < SecondRotationNr + 4)
					{
						safeVolume = 0.9f;
						SafeTurn.pitch = 1.4f;
					}
					else if (roundedNr > SecondRotationNr - 2 && roundedNr < SecondRotationNr + 2)
					{
						safeVolume = 0.9f;
						SafeTurn.pitch = 1.6f;
					}
					else
					{
						safeVolume = 0.3f;
						SafeTurn.pitch = 1f;
					}

					if (roundedNr == SecondRotationNr)
					{
						StartCoroutine(AllowFaill());
						currentNumerRotate += 1;
						Click.Play();
						Checkmarks[1].enabled = true;
						safeVolume = 0.3f;
						SafeTurn.pitch = 1f;
						RotationAllow = 1;
						SC.DisplayTxts[1] = SecondRotationNr.ToString();
					}
				}else
				{
					safeVolume = 0.3f;
					SafeTurn.pitch = 1f;
                }
			}

			if (currentNumerRotate == 2)
			{

				if (currentRotation == 1 && !hasToRotateBack)
				{
					// Window of two either side of the third number.
					if (roundedNr > ThirdRotationNr - 3 && roundedNr < ThirdRotationNr + 3)
					{
						safeVolume = 0.9f;
						SafeTurn.pitch = 1.4f;
					}
					else
					{
						safeVolume = 0.3f;
						SafeTurn.pitch = 1f;
					}

					if (roundedNr == ThirdRotationNr)
					{
                        SC.DisplayTxts[2] = ThirdRotationNr.ToString();
                        StartCoroutine(AllowFaill());
						currentNumerRotate += 1;
						Click.Play();
						Checkmarks[2].enabled = true;
						safeVolume = 0.3f;
						SafeTurn.pitch = 1f;
						RotationAllow = 0;
						// Success is not called here; the wait timer above calls it after 0.5 s,
						// and leaving the third number during that time still fails.
						waitToSuccess = true;
					}
				}else
				{
					safeVolume = 0.3f;
					SafeTurn.pitch = 1f;
                }
			}

            // The dial moves at 7 units per second just above 0 and at 9 elsewhere.
            if (rotationX < 10f && rotationX > 0f)
            {
                rotateSpeed = 7f;
            }
            else
            {
                rotateSpeed = 9f;
            }

            // Wraparound: at 0.3 a right turn of 0.5 gives -0.2, which becomes 90; anything past
            // 90 becomes 0.
            if (rotationX < 0f)
			{
				rotationSwitch = false;
				rotationX = 90f;
				hasToRotateBack = false;
			}

			if (rotationX > 90f)
			{
				rotationSwitch = false;
				hasToRotateBack = false;
				rotationX = 0f;
			}

			currentNrTxt.text = "[ " + Mathf.RoundToInt(rotationX).ToString() + " ]";

			if (!succeded && !resetting)
			{
				// rotationX changes by rotateSpeed times slowdown per second: 9 x 0.3 = 2.7 for
				// the first half second of a hold, 9 afterwards; at 60 frames per second that is
				// at most 0.15 per frame, so no integer is skipped.
				if (PS.rewiredPlayer.GetButton ("rotate_right"))
                {

					rotate_slowdown_timer += Time.deltaTime;
					
					if (rotate_slowdown_timer < 0.5f)
					{
						rotate_slowdown = 0.3f;
					}
					else
					{
						rotate_slowdown = 1f;
					}

					
                    { 
					rotateTime += Time.deltaTime * rotate_slowdown;
					rotationX -= Time.deltaTime * rotateSpeed * rotate_slowdown;
					currentRotation = 1;
					RotateLock.transform.Rotate(Vector3.left * 35f * Time.deltaTime * rotate_slowdown);
                    SafeTurn.volume = safeVolume;
					// Turning against RotationAllow fails at once in stage 0; in later stages it
					// is tolerated only while the dial still rounds to the number just cleared,
					// which is where the turn reverses.
					if (currentRotation != RotationAllow)
					{
						if (currentNumerRotate == 0)
						{
							FailIt();
						}

						if (currentNumerRotate == 1)
						{
							if (roundedNr != FirstRotationNr)
							{
								FailIt();
							}
						}

						if (currentNumerRotate == 2)
						{
							if (roundedNr != SecondRotationNr)
							{
								FailIt();
							}
						}

						if (currentNumerRotate == 3)
						{
							if (roundedNr != ThirdRotationNr)
							{
								FailIt();
							}
						}
					}
				}


                }else if (PS.rewiredPlayer.GetButton("rotate_left"))
				{

                    rotate_slowdown_timer += Time.deltaTime;

					if (rotate_slowdown_timer < 0.5f)
					{
						rotate_slowdown = 0.3f;
					}
					else
					{
						rotate_slowdown = 1f;
					}

                    { 
					rotationX += Time.deltaTime * rotateSpeed * rotate_slowdown;
					currentRotation = 0;
					RotateLock.transform.Rotate(Vector3.right * 35f * Time.deltaTime * rotate_slowdown);
                    SafeTurn.volume = safeVolume;
					// Same direction rule as the right-turn branch, here with currentRotation 0.
					if (currentRotation != RotationAllow)
					{
						if (currentNumerRotate == 0)
						{
							FailIt();
						}

						if (currentNumerRotate == 1)
						{
							if (roundedNr != FirstRotationNr)
							{
								FailIt();
							}
						}

						if (currentNumerRotate == 2)
						{
							if (roundedNr != SecondRotationNr)
							{
								FailIt();
							}
						}

						if (currentNumerRotate == 3)
						{
							if (roundedNr != ThirdRotationNr)
							{
								FailIt();
							}
						}
					}
				}

						}
				else
				{
					// Releasing both buttons restarts the slow-start ramp and silences the turn
					// sound.
					rotate_slowdown_timer = 0f;
					SafeTurn.volume = 0f;
				}


			}
		}
	}

	/// <summary>
	/// isEnabled and the crack camera stay on for 0.15 s after StopCracking, while the turn sound
	/// is cut at once.
	/// </summary>
	public IEnumerator DisableIt()
	{
		yield return new WaitForSeconds(0.15f);
		crackCamera.enabled = false;
		isEnabled = false;
    }

	/// <summary>
	/// xx, yy and zz become the three target numbers; the dial starts at 0 with RotationAllow 1, so
	/// the first move must be rotate_right, which wraps it to 90 and counts down.
	/// </summary>
	public void StartCracking(SafeCrack SCC, int xx, int yy, int zz, string FirstShow, string SecondShow, string ThirdShow, bool isTut)
	{
		safeNrString[0] = FirstShow;
		safeNrString[1] = SecondShow;
		safeNrString[2] = ThirdShow;
		RotationAllow = 1;
		succeded = false;
		currentNumerRotate = 0;
		Checkmarks[0].enabled = false;
		Checkmarks[1].enabled = false;
		Checkmarks[2].enabled = false;
		hasToRotateBack = false;
		safeVolume = 0.3f;
		SafeTurn.pitch = 1f;
		RotateLock.transform.rotation = saveRot;
		currentNr = 0;
		rotationX = 0f;
		FirstRotationNr = xx;
		SecondRotationNr = yy;
		ThirdRotationNr = zz;
		SC = SCC;
		PS.SafeEnable();
		crackCamera.enabled = true;
		isEnabled = true;
		SafeTurn.enabled = true;
		SafeTurn.volume = 0f;

        // The tutorial object also decides in Success whether the safe unlocks.
        if (isTut)
        {
            tutorialObj.SetActive(true);
        }
        else
        {
            tutorialObj.SetActive(false);
        }
    }

	public void StopCracking()
	{
		PS.SafeDisable();
        StartCoroutine(DisableIt());
		SafeTurn.enabled = false;
	}
}
