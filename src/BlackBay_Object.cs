/*
 * This is one request in the market listing. Each time it is enabled it gathers its child
 * BlackBay_Item rows and reloads them. If every row is satisfied it shows the sell button,
 * otherwise the missing-items notice. A listing already stored as sold hides itself. SellIt adds
 * value to the player's money, flags a save, removes each required item, can advance the story,
 * and stores the sale under the object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackBay_Object : MonoBehaviour
{
    public int value = 15;
    public GameObject holder_of_items;
    BlackBay_Item[] allItems;
    public GameObject Sell_Button;
    public GameObject missing_items;
    public Text value_txt;
    string window_pref;
    PlayerScript PS;
    public bool on_sell_advance_story;
    public string story_name;
    bool sold;
    public AudioSource sell_sound;

    private void OnEnable()
    {
        allItems = holder_of_items.GetComponentsInChildren<BlackBay_Item>();
        // The sold flag is keyed by the GameObject's name, so two listings with the same name
        // share one flag.
        window_pref = gameObject.transform.name;
        value_txt.text = value.ToString() + "$";
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        if (SPrefs.GetInt(window_pref) == 1)
        {
            // Deactivating here does not end OnEnable; the row checks below still run for this
            // call.
            gameObject.SetActive(false);
        }
        int counter = 0;
        for (int i = 0; i < allItems.Length; i++)
        {
            allItems[i].Reload();
            if (allItems[i].has_those_items)
            {
                counter++;
            }
        }
        // A row counts when has_those_items is true. With zero rows, 0 >= 0 holds and selling is
        // offered.
        if(counter >= allItems.Length)
        {
            Sell_Button.SetActive(true);
            missing_items.SetActive(false);
        }else
        {
            Sell_Button.SetActive(false);
            missing_items.SetActive(true);
        }
    }

    public void SellIt()
    {
        // sold blocks repeat clicks on this instance; the SPrefs flag hides the listing on later
        // enables.
        if (!sold)
        {
            sold = true;
            Sell_Button.SetActive(false);
            PS.moneyAm += value;
            PS.saveGameScript.save_when_player_enabled = true;
            sell_sound.Play();
            BlackBay_Item[] allItems2;
            allItems2 = holder_of_items.GetComponentsInChildren<BlackBay_Item>();

            foreach (BlackBay_Item item in allItems2)
            {
                item.Remove_Item_From_Inventory();
            }
            if (on_sell_advance_story)
            {
                if (PS.GM.story_manager.currentStoryScript.story_description == story_name)
                {
                    PS.GM.story_manager.AdvanceStory();
                }
            }

            SPrefs.SetInt(window_pref, 1);
        }
    }
}
