/*
 * Runs a mailbox where the player leaves the camera item (ID 51) for 24 in-game hours and then
 * collects it. The saved integer under "Mailbox_" plus the residence number holds the hour at
 * which pickup unlocks, or 0 when nothing is placed. CheckIfPlaced turns that value into tag,
 * indicator and timer state, and Update watches the player's hour count to switch to the pickup
 * state. Retrieving clears the save, returns the item and calls discovery on every AI of the
 * matching residence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MailBox : MonoBehaviour
{
    public GameObject place_indicator;
    public GameObject wait_indicator;
    public GameObject pickup_indicator;
    public int residence_number;
    private string thisPref;

    private PlayerScript PS;

    bool canPlace = true;
    int reqTime;
    bool countTime;

    public bool canPickUp;

    SelectResidence ResidenceScript;

    void Start()
    {
        // The key must be built before CheckIfPlaced runs below, because that method reads it.
        thisPref = "Mailbox_" + residence_number.ToString();
        PS = FindObjectOfType<PlayerScript>();

        CheckIfPlaced();
        // If several residences share the number, the last match wins; if none match,
        // ResidenceScript stays null.
        GameObject[] AllResidence = GameObject.FindGameObjectsWithTag("Residence_Script");
        for (int i = 0; i < AllResidence.Length; i++)
        {
            if (AllResidence[i].GetComponent<SelectResidence>().houseNumber == residence_number)
            {
                ResidenceScript = AllResidence[i].GetComponent<SelectResidence>();
            }
        }
    }

    /// <summary>
    /// Refuses PlaceCamera for half a second after a retrieval.
    /// </summary>
    public IEnumerator CanPlaceDelay()
    {
        canPlace = false;
        yield return new WaitForSeconds(0.5f);
        canPlace = true;
    }

    public void CheckIfPlaced()
    {
        // A positive value means a camera is in place and holds its unlock hour; retagging to
        // Untagged drops the MailBox tag while it waits.
        if (SPrefs.GetInt(thisPref) > 0)
        {
            transform.tag = "Untagged";
            place_indicator.SetActive(false);
            wait_indicator.SetActive(true);
            pickup_indicator.SetActive(false);
            reqTime = SPrefs.GetInt(thisPref);
            countTime = true;
        }
        else
        {
            transform.tag = "MailBox";
            place_indicator.SetActive(true);
            wait_indicator.SetActive(false);
            pickup_indicator.SetActive(false);
            reqTime = 0;
            countTime = false;
        }
    }

    public void PlaceCamera()
    {
        if (canPlace)
        {
            // Example: at hour 30 the saved unlock hour is 54.
            int currentTime = PS.totalHoursPassed;
            int waitTime = currentTime + 24;

            SPrefs.SetInt(thisPref, waitTime);
            CheckIfPlaced();
            PS.RemoveItem(51);
        }
    }
    public void RetrieveCamera()
    {
        StartCoroutine(CanPlaceDelay());
        PS.habitScript.DiscoverAnim.Play("SideAnim");
        // Writing 0 returns the mailbox to the empty, placeable state in the CheckIfPlaced call
        // that follows.
        SPrefs.SetInt(thisPref, 0);
        CheckIfPlaced();
        PS.AddItem(51);

        // Relies on the residence lookup in Start having found a match.
        for (int i = 0; i < ResidenceScript.AIs.Length; i++)
        {
            ResidenceScript.AIs[i].DiscoverWhenNotHome();
        }

        PS.habitScript.Begin();
    }

    void Update()
    {
        if (countTime)
        {
            // Runs once per placement, because countTime is cleared before the switch to pickup
            // state and the retag.
            if (PS.totalHoursPassed >= reqTime)
            {
                countTime = false;
                wait_indicator.SetActive(false);
                pickup_indicator.SetActive(true);
                canPickUp = true;
                gameObject.tag = "MailBox_Retrieve";
            }
        }
    }
}
