/*
 * Runs the gem-cutting minigame for a jewelry item. Begin_Minigame shows the bracelet chosen by
 * activate_object_number, sets how many gems must be cut and switches PS into CarEditMode with
 * free_cam. Update casts a ray from free_cam, highlights an uncut Jewelery_Gem and raises its
 * cut_progress while the left mouse button is held. Each gem lowers current_cut_amount as it is
 * cut; at zero, Win_Minigame swaps the item for its reward and End_Minigame follows after a
 * one-second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using BeautifyEffect;

public class Jewelery_Minigame_Manager : MonoBehaviour
{
    Jewelery_Item assigned_jewelery_script;
    public GameObject[] bracelet_objects;
    public int[] bracelet_gems_to_cut;
    public int current_cut_amount;
    PlayerScript PS;
    public GameObject ActivateObj;
    public Transform free_cam;
    public Transform cut_tool;
    public bool isWorking;
    public GameObject cut_gem_prompt;
    public Text cut_progress_txt;
    public AudioSource cut_sound;
    /// <summary>
    /// Cleared during the win delay so Update does not call Win_Minigame again while
    /// current_cut_amount is still 0.
    /// </summary>
    public bool canQuit = true;
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    public void Win_Minigame()
    {
        canQuit = false;
        isWorking = false;
        assigned_jewelery_script.final_item_script.item_amount += 1;
        // Consumes one of the source item, read from the ItemID on the same object as its
        // Jewelery_Item, and grants one of final_item_script.
        assigned_jewelery_script.gameObject.GetComponent<ItemID>().item_amount -= 1;
        free_cam.GetComponent<FreelookCamera>().IsEnabled = false;
        PS.saveGameScript.save_when_player_enabled = true;
        StartCoroutine(WinDelay());
    }

    public IEnumerator WinDelay()
    {
        yield return new WaitForSeconds(1);
        canQuit = true;
        free_cam.GetComponent<FreelookCamera>().IsEnabled = true;
        End_Minigame();
    }
    void Update()
    {
        // E ends the minigame early while isWorking; the win clears isWorking, so E is ignored
        // during the delay.
        if(Input.GetKeyDown(KeyCode.E) && isWorking)
        {
            End_Minigame();
        }
        if(!cut_gem_prompt.activeInHierarchy)
        {
            cut_tool.gameObject.SetActive(false);
        }
        if (isWorking)
        {
            if (current_cut_amount <= 0)
            {
                if (canQuit)
                {
                    Win_Minigame();
                }
            }
            RaycastHit hit;
            // Gems can be reached only within 1.5 units straight ahead of free_cam.
            if (Physics.Raycast(free_cam.transform.position, free_cam.transform.TransformDirection(Vector3.forward), out hit, 1.5f))
            {
                if (hit.transform.gameObject.GetComponent<Jewelery_Gem>() && !hit.transform.gameObject.GetComponent<Jewelery_Gem>().was_cut)
                {
                    hit.transform.gameObject.GetComponent<HighlightPlus.HighlightEffect>().highlighted = true;
                    cut_gem_prompt.SetActive(true);
                    cut_progress_txt.text = Mathf.RoundToInt(hit.transform.gameObject.GetComponent<Jewelery_Gem>().cut_progress).ToString() + "%";
                    if (Input.GetMouseButton(0))
                    {
                        cut_tool.position = hit.transform.position;
                        cut_tool.gameObject.SetActive(true);
                        // At 60 per second a gem passes 100 after about 1.7 s of holding. Progress
                        // is kept when the button is released or the aim moves away.
                        hit.transform.gameObject.GetComponent<Jewelery_Gem>().cut_progress += Time.deltaTime * 60;
                    }
                    else
                    {
                        cut_tool.gameObject.SetActive(false);
                    }
                }
                else
                {
                    cut_gem_prompt.SetActive(false);
                }
                
            }
            else
            {
                cut_gem_prompt.SetActive(false);
            }
        }
    }



    public void Begin_Minigame(ItemID item_id_script)
    {
        assigned_jewelery_script = item_id_script.gameObject.GetComponent<Jewelery_Item>();
        foreach(GameObject brac_obj in bracelet_objects)
        {
            brac_obj.SetActive(false);
        }

        // The same index selects both the required gem count and the bracelet object, so the two
        // arrays must line up.
        current_cut_amount = bracelet_gems_to_cut[assigned_jewelery_script.activate_object_number];

        PS.CarEditMode(true,free_cam);
        ActivateObj.SetActive(true);
        free_cam.gameObject.GetComponent<Beautify>().depthOfFieldTargetFocus = bracelet_objects[assigned_jewelery_script.activate_object_number].transform;
        bracelet_objects[assigned_jewelery_script.activate_object_number].SetActive(true);
        isWorking = true;
    }

    /// <summary>
    /// Resets the minigame and returns PS from CarEditMode; used for quitting with E and after the
    /// win delay.
    /// </summary>
    public void End_Minigame()
    {
        current_cut_amount = 0;
        ActivateObj.SetActive(false);
        isWorking = false;
        cut_gem_prompt.SetActive(false);
        foreach (GameObject brac_obj in bracelet_objects)
        {
            brac_obj.SetActive(false);
        }
        PS.CarEditMode(false, null);
    }
}
