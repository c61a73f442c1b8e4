/*
 * Runs one clickable slot in a security-panel minigame. Hovering highlights the slot while it is
 * still unclicked. The first click asks the minigame whether this slot holds a power cable. A
 * power slot plays the pull sound and counts toward pulled_amount; any other slot plays a spark
 * sound, spawns a spark effect and calls Failure on the minigame. Either way the cable is detached
 * and the slot locks itself. Power_Slot_Minigame is the serializable per-slot record the minigame
 * keeps; it swaps between power and normal visuals and recolors them.
 */
using UnityEngine;
using Rewired;

public class Power_Slot_Click : MonoBehaviour {
    public HighlightPlus.HighlightEffect highlight;
 
    /// <summary>
    /// Index into minigameScript.slots_scripts; the same index goes to Detach_Cable, so both must
    /// refer to the same slot.
    /// </summary>
    public int slot_number;
    public Security_Panel_Minigame minigameScript;
  
 
    public bool was_clicked;

    void Start()
    {
        highlight = this.gameObject.GetComponent<HighlightPlus.HighlightEffect>();
    }


    void OnMouseDown() {
        // Ignored after this slot's first click or once the minigame has failed, so each slot
        // counts at most once.
        if(was_clicked == false && minigameScript.failed == false)
        {
            if (minigameScript.slots_scripts[slot_number].is_power)
            {
                Debug.Log("GOOD!");
                minigameScript.pull_sound.Play();
                minigameScript.pulled_amount++;
                
            }
            else
            {
                Debug.Log("FAILURE!");
                minigameScript.spark_sound.Play();
                Instantiate(minigameScript.spark_prefab, transform.position, Quaternion.identity);
                minigameScript.Failure();

            }
            minigameScript.Detach_Cable(slot_number);
            was_clicked = true;
            // Clearing the highlight here, together with the check in OnMouseEnter, keeps a used
            // slot from lighting up again.
            highlight.highlighted = false;
        }
        
      


    }


    void OnMouseEnter()
    {
        if(was_clicked == false)
        {
            highlight.highlighted = true;
        }
     
    }
    void OnMouseExit()
    {
        highlight.highlighted = false;
    }
}
[System.Serializable]
public class Power_Slot_Minigame
{

    [SerializeField]
    public GameObject[] slot_power;
    [SerializeField]
    public GameObject[] slot_normal;

    public bool is_power = false;



    /// <summary>
    /// is_power is what Power_Slot_Click reads to judge success, so the flag and the visible meshes
    /// are set together.
    /// </summary>
    public void ActivatePower()
    {
        is_power = true;
        foreach(GameObject gm in slot_normal)
        {
            gm.SetActive(false);
        }
        foreach(GameObject gm in slot_power)
        {
            gm.SetActive(true);
        }
    }

    public void ActivateNormal()
    {
        is_power = false;
        foreach (GameObject gm in slot_normal)
        {
            gm.SetActive(true);
        }
        foreach (GameObject gm in slot_power)
        {
            gm.SetActive(false);
        }
    }

    public void AssignColor(Material mat)
    {
        for (int i = 0; i < slot_power.Length; i++)
        {
            // Objects with no SkinnedMeshRenderer among their children are skipped.
            if(slot_power[i].GetComponentInChildren<SkinnedMeshRenderer>())
            slot_power[i].GetComponentInChildren<SkinnedMeshRenderer>().material = mat;
        }
        for (int i = 0; i < slot_normal.Length; i++)
        {
            if(slot_normal[i].GetComponentInChildren<SkinnedMeshRenderer>())
            slot_normal[i].GetComponentInChildren<SkinnedMeshRenderer>().material = mat;
        }
    }
}
