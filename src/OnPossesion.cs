/*
 * Links a trigger volume to the residence with the same house number and reacts when the player's
 * PossesionCollider enters or leaves it. With isInfo false, the trigger is the property itself:
 * entering marks the player and the residence's AIs as on the property, or pushes the player back
 * out when the residence is unavailable in the demo. With isInfo true, it is the approach zone:
 * entering flags the AIs as in range, keeps the interior shown, and fills the shared NPCHabits
 * panel through Info1. Both kinds save the game once after the player stays more than a second,
 * until the player has been on a property.
 */
using BridaVo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnPossesion : MonoBehaviour
{
    public int house_number;
    [HideInInspector]
    public SelectResidence ResidenceScript;
    [HideInInspector]
    public List<AI> ais;

    private string possesionName;
    private PlayerScript PS;
    public bool isOn;
    public bool isInfo;
    NPCHabits habits;
    public AudioClip[] StealthClip;
    GameManager GM;
    public bool activateSequence;
    public int storyRequired;

    float tryToSave;
    bool trySave;
    bool saved;

    public string prefDiscover;

    bool isOnInfo;

    public Transform unavaiableRespawn;
    // Start is called before the first frame update
    void Start()
    {
        // Emptied first so the list holds only the matched residence's AIs, whatever was
        // serialized.
        ais.Clear();
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        GameObject[] residences = GameObject.FindGameObjectsWithTag("Residence_Script");
        Debug.Log("RESIDENCES FOUND: "+residences.Length.ToString());
        habits = GameObject.FindGameObjectWithTag("Habit_Script").GetComponent<NPCHabits>();
        this.transform.tag = "PossesionTrigger";


        // If several residences share the number, the last one wins; the lines below need at least
        // one match.
        for (int x = 0; x < residences.Length; x++)
        {
            if(residences[x].GetComponent<SelectResidence>().houseNumber == house_number)
            {
                ResidenceScript = residences[x].GetComponent<SelectResidence>();
            }
        }


        if(ResidenceScript.AIs.Length != 0)
        {
            for(int y = 0; y < ResidenceScript.AIs.Length; y++)
            {
                ais.Add(ResidenceScript.AIs[y]);
            }
        }

        possesionName = ResidenceScript.LocationName;

    }


    /// <summary>
    /// Waits for the end of the frame, then points the player at this residence and replaces the
    /// panel's AI list with this residence's AIs. It rebuilds Tips before Begin reads both. Tips
    /// lists hints whose pref is 1, loot whose Item_ pref is still 0 but whose display pref is 1
    /// (with a Loot label), and missions whose pref is 1 with their pay and XP.
    /// </summary>
    public IEnumerator Info1()
    {
        yield return new WaitForEndOfFrame();
        PS.currentPossesionScript = ResidenceScript;


        PS.ShowPossesionInfo(ResidenceScript.houseNumber.ToString() + " - " + BridaVo.Manager.GetText(possesionName), this);
        if (habits.AIs.Count > 0)
        {
            habits.AIs.Clear();
        }
        if(ais.Count > 0)
        {
            for(int y = 0; y < ais.Count; y++)
            {
                habits.AIs.Add(ais[y]);
            }
        }

        // Reset so entries from the previous residence do not carry over.
        habits.Tips = "";
        for (int y = 0; y < ResidenceScript.Hints.Length; y++)
        {
            if(SPrefs.GetInt(ResidenceScript.Hints[y]) == 1)
            {
                habits.Tips += "> "+ BridaVo.Manager.GetText(ResidenceScript.Hints[y]) +"\n";
            }
        }


        for(int x = 0; x < ResidenceScript.loot_items.Count; x++)
        {
            if(SPrefs.GetInt("Item_" + ResidenceScript.loot_items[x].loot_prefs) == 0)
            {
                if(SPrefs.GetInt(ResidenceScript.loot_items[x].display_loot_prefs) == 1)
                {
                    habits.Tips += "> " + BridaVo.Manager.GetText(ResidenceScript.loot_items[x].display_loot_prefs) + " <color=#fff940>("+ BridaVo.Manager.GetText("Loot") +")</color>\n";
                }
            }
        }

        for(int x = 0; x < ResidenceScript.residence_missions.Count; x++)
        {
            if (SPrefs.GetInt(ResidenceScript.residence_missions[x].mission_prefs) == 1)
            {
                habits.Tips += "<color=#40ff89>» " + BridaVo.Manager.GetText(ResidenceScript.residence_missions[x].mission_description) +" ("+ ResidenceScript.residence_missions[x].mission_pay.ToString()+"$; "+ ResidenceScript.residence_missions[x].mission_add_XP.ToString() + "XP)\n </color>";
            }
        }

        habits.Begin();
    }

    public bool allowSave = true;
    // Update is called once per frame
    void Update()
    {
        // tryToSave counts seconds since entering. Each time it passes 1 it restarts, and the game
        // is saved if the character controller and movement component are enabled. This class
        // never clears saved, so each trigger saves at most once.
        if(trySave == true && allowSave == true)
        {
            tryToSave += Time.deltaTime;
            if(tryToSave > 1)
            {
                tryToSave = 0;
                if (PS.gameObject.GetComponent<CharacterController>().enabled == true && PS.PMB.enabled == true && saved == false)
                {
                    saved = true;
                    GameObject.FindGameObjectWithTag("GameManager").GetComponent<SaveGame>().SaveGame1();
                }
            }

        }

        // Once the player is on a property, this trigger stops trying to save, and this class
        // never turns saving back on.
        if (allowSave == true && PS.isOnPossesion == true)
        {
            allowSave = false;
        }

        if(isOnInfo == true)
        {
            // Info triggers may have no interior; otherwise the interior is forced active each
            // frame while the player is in range.
            if (ResidenceScript.interior_holder == null)
            {
                return;
            }
            if(ResidenceScript.interior_holder.activeInHierarchy == false)
            {
                ResidenceScript.interior_holder.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the same header as Info1, but with no AIs and a single localized unavailable message
    /// as the tips.
    /// </summary>
    public void ShowUnavailable ()
    {
        PS.currentPossesionScript = ResidenceScript;


        PS.ShowPossesionInfo(ResidenceScript.houseNumber.ToString() + " - " + BridaVo.Manager.GetText(possesionName), this);

        habits.AIs.Clear();
        habits.Tips = BridaVo.Manager.GetText("residence_unavailable");

        habits.Begin();
    }
    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "PossesionCollider")
        {
            // Leaving stops the save timer in both modes; saved keeps its value.
            trySave = false;
            if (isInfo == false)
            {
                isOn = false;
                if (ais.Count > 0)
                {
                    foreach (AI ai in ais)
                    {
                        ai.isOnPossesion = false;
                    }
                }

                // Cleared only when the player's current residence is this one, so leaving another
                // house's trigger does not wipe it.
                if(PS.currentPossesionScript != null && house_number == PS.currentPossesionScript.houseNumber)
                {
                    PS.PossesionClear();
                }

            }
            else
            {
                // Range is dropped if no residence is set or if the set one matches this house.
                if(PS.currentPossesionScript == null || house_number == PS.currentPossesionScript.houseNumber)
                {
                    PS.isInPossesionRange = false;
                }
                    
                isOnInfo = false;
                if (ais.Count > 0)
                {
                    foreach (AI ai in ais)
                    {
                        ai.isOnPossesionRange = false;
                    }
                }

                // interior_holder may be unset for info triggers, as Update also allows.
                if (ResidenceScript.interior_holder != null)
                {
                    ResidenceScript.interior_holder.SetActive(false);
                }
                PS.HidePossesionInfo();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PossesionCollider")
        {
            tryToSave = 0;
            trySave = true;
            
            // A non-empty prefDiscover is stored as 1 on every entry, marking the place as
            // discovered.
            if(prefDiscover != "")
            {
                SPrefs.SetInt(prefDiscover, 1);
            }
            
            if (isInfo == false)
            {
                if(ResidenceScript.unavailable_in_demo == false)
                {
                    PS.PossesionEntered(StealthClip);
                    isOn = true;

                    if (ais.Count > 0)
                    {
                        foreach (AI ai in ais)
                        {
                            ai.isOnPossesion = true;
                        }
                    }
                } else
                {
                    // Unavailable residences send the player to unavaiableRespawn with a warning
                    // instead of letting them enter.
                    PS.transform.position = unavaiableRespawn.position;
                    PS.warningSpawner.SpawnMessage("residence_unavailable");
                }

            }
            else
            {
                PS.isInPossesionRange = true;
                isOnInfo = true;
                tryToSave = 0;
                trySave = true;
                if (ais.Count > 0)
                {
                    foreach (AI ai in ais)
                    {
                        ai.isOnPossesionRange = true;
                    }
                }
                // The panel is filled a frame later in Info1, after the flags above are set.
                StartCoroutine(Info1());


            }

        }

        // Property triggers also hand their residence to any LockedWindow that enters them.
        if(isInfo == false)
        {
            if(other.tag == "Window")
            {
                if(other.GetComponent<LockedWindow>())
                {
                    other.GetComponent<LockedWindow>().assigned_residence = ResidenceScript;
                }
            }
        }    
    }
}
