/*
 * Fills one job entry from a residence's mission at index Job_Int each time the entry is enabled:
 * localized name, pay with XP, house number and location, and images. Visibility depends on the
 * player's level and the mission's saved state. State 0 shows the accept button, state 1 the
 * accepted prompt, and state 2 or above hides the entry, as does a level below the requirement.
 * Accept_Job writes state 1, swaps the button for the prompt, plays the attached sound and posts a
 * new-task notice through the side info spawner.
 */
using RFLibrary.SerializationTools;
using UnityEngine;
using UnityEngine.UI;

public class Mission_UI_Object : MonoBehaviour
{
    [Header("MAIN")]
    public Text jobname_txt;
    public Text pay_txt;
    public Text location_txt;
    public Image residence_img;
    public Image job_img;
    public Button accept_button;
    public GameObject accepted_prompt;

    [Header("OTHERS")]
    public SelectResidence Residence_Script;
    public int Job_Int;

    PlayerScript PS;

    public bool job_accepted;

    void OnEnable()
    {
        // Looked up lazily, since OnEnable can run before Start and runs again on every enable.
        if (PS == null)
        {
            PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        }

        jobname_txt.text = BridaVo.Manager.GetText(Residence_Script.residence_missions[Job_Int].mission_description);
        // Example: pay 50 and XP 10 give "50$ <color=white>[10XP]</color>", with rich text
        // coloring the XP part.
        pay_txt.text = Residence_Script.residence_missions[Job_Int].mission_pay.ToString() + "$ <color=white>[" + Residence_Script.residence_missions[Job_Int].mission_add_XP.ToString() + "XP]</color>";
        location_txt.text = Residence_Script.houseNumber.ToString() + " - " + BridaVo.Manager.GetText(Residence_Script.LocationName);
        residence_img.sprite = Residence_Script.LocationTexture;
        job_img.sprite = Residence_Script.residence_missions[Job_Int].mission_image;

        if (PS.currentLvl >= Residence_Script.residence_missions[Job_Int].required_level) // If you can see
        {
            if (SPrefs.GetInt(Residence_Script.residence_missions[Job_Int].mission_prefs) == 0) // If it is NOT accepted
            {
                accept_button.gameObject.SetActive(true);
            }

            if (SPrefs.GetInt(Residence_Script.residence_missions[Job_Int].mission_prefs) == 1) // If it IS accepted
            {
                accept_button.gameObject.SetActive(false);
                accepted_prompt.SetActive(true);
                job_accepted = true;
            }

            if (SPrefs.GetInt(Residence_Script.residence_missions[Job_Int].mission_prefs) >= 2) // If it is COMPLETED
            {
                // Deactivating inside OnEnable hides the entry right after it was enabled.
                gameObject.SetActive(false);
            }
        }
        else // If you cannot see
        {
            gameObject.SetActive(false);
        }
    }

    public void Accept_Job()
    {
        // accept the job

        SPrefs.SetInt(Residence_Script.residence_missions[Job_Int].mission_prefs, 1);

        accept_button.gameObject.SetActive(false);
        accepted_prompt.SetActive(true);
        job_accepted = true;
        gameObject.GetComponent<AudioSource>().Play();

        GameObject.FindGameObjectWithTag("SideInfoSpawner").GetComponent<Side_Info_Spawner>().AddNew(BridaVo.Manager.GetText("new_task"), 
            BridaVo.Manager.GetText(Residence_Script.residence_missions[Job_Int].mission_description), Residence_Script.residence_missions[Job_Int].mission_image);
    }
}
