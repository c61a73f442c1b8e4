/*
 * Ties a scene object to one mission of the residence found by house number. In Start, if the
 * mission's saved state is 1, it clones the object tagged DiamondMarker onto itself, tints it
 * green and gives it the mission description; Update refills that text whenever it becomes empty.
 * Mission_Complete, called for example by DestroyObject, counts progress for multi-object
 * missions. When the requirement is met, it pays money, shows the popup, queues the mission key,
 * adds XP and may advance the story; then the marker is removed.
 */
using UnityEngine;

public class Mission_Item : MonoBehaviour
{
    public int house_number;
    public int mission_int;

    public bool spawn_marker = true;

    SelectResidence assigned_residence;
    GameObject diamondMarker;
    Diamond_Marker markerScript;

    void Start()
    {
        // A matching residence is required; if several share the number, the last match wins.
        GameObject[] all_residences = GameObject.FindGameObjectsWithTag("Residence_Script");
        for (int i = 0; i < all_residences.Length; i++)
        {
            if (all_residences[i].GetComponent<SelectResidence>().houseNumber == house_number)
            {
                assigned_residence = all_residences[i].GetComponent<SelectResidence>();
            }
        }

        if (SPrefs.GetInt(assigned_residence.residence_missions[mission_int].mission_prefs) == 1)
        {
            if (spawn_marker)
            {
                GameObject DiamondMarker = Instantiate(GameObject.FindGameObjectWithTag("DiamondMarker"), transform.position, Quaternion.identity);
                DiamondMarker.transform.parent = this.transform;
                DiamondMarker.GetComponent<SpriteRenderer>().color = Color.green;
                diamondMarker = DiamondMarker;

                markerScript = diamondMarker.GetComponent<Diamond_Marker>();
                markerScript.UpdateSay(assigned_residence.residence_missions[mission_int].mission_description);
            }
        }
    }

    void Update()
    {
        if (markerScript != null)
        {
            // Re-applies the description whenever the marker's text is cleared.
            if (markerScript.what_to_say == "")
            {
                markerScript.UpdateSay(assigned_residence.residence_missions[mission_int].mission_description);
            }
        }
    }

    void MissionComplete1()
    {
        GameManager GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        GM.mission_complete_image.sprite = assigned_residence.residence_missions[mission_int].mission_image;
        GM.mission_complete_popup.Play();
        GM.Player.GetComponent<PlayerScript>().moneyAm += assigned_residence.residence_missions[mission_int].mission_pay;
        // The mission key is queued on the game manager, not written here.
        GM.mission_strings_to_set.Add(assigned_residence.residence_missions[mission_int].mission_prefs);
        GameObject.FindGameObjectWithTag("Picked_Items_List").GetComponent<Picked_Items_List>().AddNewItem("mission", assigned_residence.residence_missions[mission_int].mission_add_XP, -1, false, "mission");

        assigned_residence.residence_missions[mission_int].display_as_complete = true;

        if (assigned_residence.residence_missions[mission_int].on_complete_advance_story)
        {
            if(GM.story_manager.currentStoryScript.story_description == assigned_residence.residence_missions[mission_int].story_desc)
            {
                GM.story_manager.AdvanceStory();
            }
        }
    }

    public void Mission_Complete()
    {
        // Only state 1 counts, so calls made in any other saved state are ignored.
        if (SPrefs.GetInt(assigned_residence.residence_missions[mission_int].mission_prefs) == 1)
        {
            GameManager GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

            if (assigned_residence.residence_missions[mission_int].required_number_complete <= 0) // if mission needs a single object
            {
                MissionComplete1();
            }
            else
            {
                // Example: with required_number_complete 3, the third counted call brings
                // current_number to 3 and completes the mission.
                assigned_residence.residence_missions[mission_int].current_number += 1;

                if (assigned_residence.residence_missions[mission_int].required_number_complete <= assigned_residence.residence_missions[mission_int].current_number) 
                {
                    MissionComplete1();
                }
            }

            // The marker is removed on every counted call, even if more objects are still
            // required.
            if (diamondMarker != null)
            {
                Destroy(diamondMarker);
            }
        }
    }
}
