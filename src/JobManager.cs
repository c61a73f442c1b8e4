/*
 * Holds job preference keys queued by job objects. JobSuccess stores 2 under each key, the state
 * JobOffer treats as ready to claim.
 */
using System.Collections.Generic;
using UnityEngine;

public class JobManager : MonoBehaviour {

    public List<string> listOfPrefs;

	// Use this for initialization
	void Start () 
    {
       
	}

    public void JobSuccess()
    {
        foreach (string printValue in listOfPrefs)
        {
            SPrefs.SetInt(printValue, 2);
        }
    }


}
