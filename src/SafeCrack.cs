/*
 * Rolls a three-number combination for one safe and finds the shared SafeMaster by its tag.
 * CrackSafe hands it the numbers and display texts, and SafeMaster calls UnlockSafe back on
 * success. The highlight is switched off again about a quarter second after anything turns it on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VLB;
using Cinemachine;
using HighlightPlus;
using RootMotion.FinalIK;

public class SafeCrack : MonoBehaviour
{
    [HideInInspector] public SafeMaster safeScript;
    public Transform DoorObj;
    public bool isTutorial;
	public int FirstRotationNr;
	public int SecondRotationNr;
	public int ThirdRotationNr;
    public string[] DisplayTxts;
    public HighlightEffect highlight;
    float highlightOff;

	void Start()
	{
		StartCoroutine(CreateRotateAngles());
		safeScript = GameObject.FindGameObjectWithTag("SafeMaster").GetComponent<SafeMaster>();
    }


    private void Update()
    {
        // highlightOff only counts while highlighted, then resets to zero, so each highlight lasts
        // about 0.25 s.
        if (highlight.highlighted)
        {
            highlightOff += Time.deltaTime;
            if (highlightOff > 0.25f)
            {
                highlightOff = 0f;
                highlight.highlighted = false;
            }
        }
    }

    /// <summary>
    /// Integer ranges exclude the upper bound: first 31 to 74; second 5 to 49, rerolled until it
    /// differs from the first; third 20 to 88, rerolled until it differs from the second only. Each
    /// reroll waits 0.01 s, so the values settle a few frames after Start.
    /// </summary>
    public IEnumerator CreateRotateAngles()
    {
        FirstRotationNr = Random.Range(31, 75);
		SecondRotationNr = Random.Range(5, 50);

		while (SecondRotationNr == FirstRotationNr)
		{
			SecondRotationNr = Random.Range(5, 50);
			yield return new WaitForSeconds(0.01f);
		}

        ThirdRotationNr = Random.Range(20, 89);

        while (SecondRotationNr == ThirdRotationNr)
        {
            ThirdRotationNr = Random.Range(20, 89);
            yield return new WaitForSeconds(0.01f);
        }
    }

    public void UnlockSafe()
	{
        DoorObj.tag = "Door";
		// Destroy takes effect at the end of the frame, so the lines after it still run.
		Destroy(this);
        gameObject.transform.tag = "Untagged";
        gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    public void CrackSafe()
	{
		// DisplayTxts needs at least three entries; SafeMaster writes each solved number back into
		// it.
		safeScript.StartCracking(this, FirstRotationNr, SecondRotationNr, ThirdRotationNr, DisplayTxts[0], DisplayTxts[1], DisplayTxts[2], isTutorial);
	}
		
}
