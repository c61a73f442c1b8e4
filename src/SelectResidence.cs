/*
 * A residence entry on the map screen. On start it builds its label and mission pref keys. After a
 * short wait it decides whether the residence's AIs should be active in the loaded map, and hides
 * its interior. The Show methods pass this residence to the mission, loot and habit managers.
 * SelectResidence1 opens the detail panel and registers this residence with the inventory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectResidence : MonoBehaviour
{
    public string scene_name;

    public int houseNumber = 101;

    public Habit_Manager_Inventory habit_manager;
    public Loot_Manager loot_manager;
    public Mission_Manager mission_manager;
    public string interior_object_name;
    [HideInInspector] public GameObject interior_holder;
    public NPCHabits npcHabitScript;
    public Hint_Holder hint_holder;

    public GameObject WholeObj;
    public Text LocationNameTxt_1;
    public Text LocationNameTxt;
    public string LocationName;
    public Sprite LocationTexture;
    public Image LocationImage;
    public Inventory inv;
    public AI[] AIs;
    public string[] Hints;
    public List<Loot_Item_Inventory> loot_items;
    public List<Mission_Inventory> residence_missions;
    int LootCollected;
    public string discoveredPref;
    public FuseBoxSwitch FBS;

    GameManager GM;

    public bool unavailable_in_demo;

    // Start is called before the first frame update
    void Start()
    {
        LocationNameTxt_1.text = houseNumber.ToString() + " - " +BridaVo.Manager.GetText(LocationName);
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // Mission pref keys combine the house number and mission index. For example, house 101 and
        // mission 0 give "101_mission_0".
        for (int i = 0; i < residence_missions.Count; i++) {
            residence_missions[i].mission_prefs = houseNumber.ToString() + "_mission_" + i.ToString();
        }
        
        StartCoroutine(WaitSecStart());
    }

    /// <summary>
    /// The AIs are disabled at once. After 0.5 s they are turned back on only when the
    /// GameManager's loaded map matches scene_name and the residence is not marked unavailable in
    /// the demo. Each one is then tagged with this house number.
    /// </summary>
    public IEnumerator WaitSecStart()
    {
        foreach (AI ai in AIs)
        {
            ai.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.5f);
        if (GM.loaded_map_name == scene_name) {
            if (!unavailable_in_demo) {
                foreach (AI ai in AIs) {
                    ai.gameObject.SetActive(true);
                    ai.possesion_number = houseNumber;
                }
            }
        }
        // The interior is found by name after the wait. If no object has that name, this step is
        // skipped.
        interior_holder = GameObject.Find(interior_object_name);
        if (interior_holder != null) {
            interior_holder.SetActive(false);
        }
    }

    private void OnEnable()
    {
    }

    public void ShowMission()
    {
        mission_manager.Load_Mission_Info(this);
    }

    public void ShowLootHouse()
    {
        loot_manager.Load_Loot_Info(this);
    }

    public void ShowResidents()
    {
        habit_manager.Show_Habits(AIs);
        hint_holder.Refresh_Hints(Hints);
    }
    /// <summary>
    /// inv.SR is set before ResidenceClicked, so the inventory handles the click with this
    /// residence as the current one.
    /// </summary>
    public void SelectResidence1()
    {
        WholeObj.SetActive(true);
        LocationNameTxt.text = BridaVo.Manager.GetText(LocationName);
        LocationImage.sprite = LocationTexture;
        ShowResidents();
        inv.SR = this;
        inv.ResidenceClicked();
    }
}
