/*
 * Runs the cable-pulling minigame started from a security panel. Begin_Minigame must be called
 * first: it stores the panel, colours the slots from the panel's shuffled colours, and either
 * replays the panel's saved power layout or draws a new one with exactly three powered slots.
 * Update counts pulled cables: three pulls lead to Success, which deactivates the panel. Failure
 * starts a police chase. Both close the minigame after one second, which destroys this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Security_Panel_Minigame : MonoBehaviour {

    PlayerScript PS;

    public GameObject ToActivate;
    public bool is_on;

    public Material[] Random_Colors;

    public List<Power_Slot_Minigame> slots_scripts;

    SecurityPanel panelScript;

    public AudioSource pull_sound;
    public AudioSource spark_sound;
    public AudioSource success_beep;

    public GameObject spark_prefab;

    /// <summary>
    /// Number of cables pulled so far. Three or more ends the game with success.
    /// </summary>
    public int pulled_amount;

    public TextMesh text_armed;
    public TextMesh text_calling_police;
    /// <summary>
    /// won and failed stop the close key working during the one-second wait after the end.
    /// </summary>
    bool won;
    public  bool failed;

    // Start is called before the first frame update
    void Start() {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    public void Success() {
        text_armed.text = "Disarmed!";
        won = true;
        panelScript.PanelDeactivate();
        success_beep.Play();
        StartCoroutine(DisableTimer());
    }

    /// <summary>
    /// Waits one real second so the end message can be seen, then closes.
    /// </summary>
    public IEnumerator DisableTimer() {
        yield return new WaitForSeconds(1f);
        Close_Minigame();
    }

    public void Failure()
    {
        failed = true;
        text_armed.gameObject.SetActive(false);
        text_calling_police.gameObject.SetActive(true);
        // The chase is linked to the first AI of the player's current possession script.
        PS.StartPoliceChase(1, PS.currentPossesionScript.AIs[0]);
        StartCoroutine(DisableTimer());
    }

    /// <summary>
    /// Plays the detach animation on the first object in the matching slot list, picked by whether
    /// the slot is powered. If that object has rigidbodies, they become dynamic and the animated
    /// body gets a push of (0, -11000, 11000) so it falls away. Otherwise only the animation plays.
    /// </summary>
    public void Detach_Cable(int cableNr)
    {
        if (slots_scripts[cableNr].is_power)
        {
            slots_scripts[cableNr].slot_power[0].GetComponentInChildren<Animation>().Play();
            Rigidbody[] rigs = slots_scripts[cableNr].slot_power[0].GetComponentsInChildren<Rigidbody>();
            if (rigs.Length != 0) {
                foreach(Rigidbody r in rigs)  {
                    r.isKinematic = false;
                }
                slots_scripts[cableNr].slot_power[0].GetComponentInChildren<Animation>().gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0f, -11000f, 11000f));
            } else {
                slots_scripts[cableNr].slot_power[0].GetComponentInChildren<Animation>().Play();
            }
        }
        else
        {
            slots_scripts[cableNr].slot_normal[0].GetComponentInChildren<Animation>().Play();
            Rigidbody[] rigs = slots_scripts[cableNr].slot_normal[0].GetComponentsInChildren<Rigidbody>();
            if (rigs.Length != 0) {
                foreach(Rigidbody r in rigs) {
                    r.isKinematic = false;
                }
                slots_scripts[cableNr].slot_normal[0].GetComponentInChildren<Animation>().gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0f, -11000f, 11000f));
            } else {
                slots_scripts[cableNr].slot_normal[0].GetComponentInChildren<Animation>().Play();
            }
        }
    }

    /// <summary>
    /// Each slot i gets the material at the panel's i-th shuffled colour index. This needs at least
    /// as many randomColors entries as slots, and Random_Colors must cover indices 0 to 5.
    /// </summary>
    public void Activate_Random() {
        for (int i = 0; i < slots_scripts.Count; i++)
        {
            slots_scripts[i].AssignColor(Random_Colors[panelScript.randomColors[i]]);
        }

        if (panelScript.random_activate.Count <= 0) {
            StartCoroutine(Activate_Random_IE());
        }
        else {
            Activate_From_Panel();
        }
    }

    /// <summary>
    /// Replays the layout stored on the panel, so a new attempt on the same panel sees the same
    /// powered slots.
    /// </summary>
    void Activate_From_Panel() {
        for (int i = 0; i < slots_scripts.Count; i++) {
            if (panelScript.random_activate[i]) {
                slots_scripts[i].ActivatePower();
            }
            else {
                slots_scripts[i].ActivateNormal();
            }
        }

        ToActivate.SetActive(true);
        is_on = true;
    }


    /// <summary>
    /// Each slot is drawn on its own: Range(0, 6) gives 0 to 5, and 3 to 5 means normal, so each
    /// slot is powered half the time. If the number of powered slots is not exactly three,
    /// Activate_Random runs again and starts a fresh draw. Otherwise the layout is saved on the
    /// panel and the game turns on.
    /// </summary>
    public IEnumerator Activate_Random_IE() {
        for (int i = 0; i < slots_scripts.Count; i++)
        {
            if (UnityEngine.Random.Range(0, 6) >= 3) {
                slots_scripts[i].ActivateNormal();
            }
            else {
                slots_scripts[i].ActivatePower();
            }
        }
        // Waits briefly before reading is_power back from the slots.
        yield return new WaitForSeconds(0.02f);
        int slot_active = 0;
        for (int i = 0; i < slots_scripts.Count; i++) {
            if (slots_scripts[i].is_power) {
                slot_active++;
            }
        }
        if (slot_active != 3) {
            yield return new WaitForSeconds(0.02f);
            Activate_Random();
        }
        else {
            for (int i = 0; i < slots_scripts.Count; i++) {
                if (slots_scripts[i].is_power) {
                    panelScript.random_activate.Add(true);
                }
                else {
                    panelScript.random_activate.Add(false);
                }
            }

            ToActivate.SetActive(true);
            is_on = true;
        }
    }

    // Update is called once per frame
    void Update() {
        if (is_on) {
            if (!failed && !won && Input.GetKeyDown(KeyCode.E)) {
                Close_Minigame();
            }
            // failed is set before Success so that Success fires only once, rather than every
            // frame while the count stays at three.
            if (pulled_amount >= 3 && !failed) {
                failed = true;
                Success();
            }
        }

    }

    /// <summary>
    /// Returns the player from lockpick mode and removes the minigame object.
    /// </summary>
    public void Close_Minigame() {
        is_on = false;
        PS.LockpickDisable();
        Destroy(gameObject);
    }

    public void Begin_Minigame(SecurityPanel panelScr) {
        panelScript = panelScr;
        Activate_Random();
    }

}
