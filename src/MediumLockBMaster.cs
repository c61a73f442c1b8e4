/*
 * Hosts the alternate lock minigame. BeginMinigame stores the lock, shows the UI and passes the
 * lock's rotation range to the rotate script. While the minigame is on, the shown lockpick count
 * comes from the player's item slot 2. Victory retags the stored lock as Door, waits half a second
 * and stops; StopLock hides the UI after 0.15 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MediumLockBMaster : MonoBehaviour
{
    public Text lockpickAmTxt;
    public RotateLockpick rotateScript;
    public GameObject WholeObj;

    PlayerScript PS;

    public bool isOn, canQuit;

    MediumLock saveLock;

    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    public void StopLock()
    {
        PS.MedLockDisable();
        StartCoroutine(DisableIt());
        isOn = false;
    }

    /// <summary>
    /// Hiding happens 0.15 seconds after the player script is told the minigame ended, and only
    /// then is canQuit set.
    /// </summary>
    public IEnumerator DisableIt()
    {
        yield return new WaitForSeconds(0.15f);
        WholeObj.SetActive(false);
        canQuit = true;
    }

    public void Victory()
    {
        StartCoroutine(Won());
    }

    public IEnumerator Won()
    {
        // The retag happens before the delay, so the lock's new tag is in place while the win
        // pause runs.
        saveLock.transform.tag = "Door";
        yield return new WaitForSeconds(0.5f);
        StopLock();
    }

    public void BeginMinigame(MediumLock ML)
    {
        saveLock = ML;
        WholeObj.SetActive(true);
        rotateScript.ResetLock(ML.rotMin, ML.rotMax);
        isOn = true;
    }

    void Update()
    {
        if (isOn)
        {
            // Refreshes the count from the player's item at index 2 every frame while on.
            lockpickAmTxt.text = PS.item_IDs[2].item_amount.ToString();
        }

        // Quitting needs the minigame on and canQuit, which only DisableIt sets.
        if (BrisaRio.InputManager.InputController.GetKeyActionIsDown("Interact") && isOn && canQuit)
        {
            StopLock();
        }
    }
}
