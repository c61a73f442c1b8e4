/*
 * Runs the drone shop screen. On enable it binds each drone entry to its inventory record and
 * shows the player's money. SelectDrone rebuilds the detail view for one drone: name, lost state,
 * stats, one upgrade panel per module, the 3D preview, and the list of bought modules.
 * RestoreDrone and the upgrade panels change money and prefs, then refresh that view.
 * currentDroneNr is shared state that tells ShowUpgradesInfo and RestoreDrone which drone is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DroneTech : MonoBehaviour
{
    public List<DroneShopScript> drone_scripts;

    public GameObject activatedShopObject;
    public Text currentDroneText;
    public Text droneNameText;
    public Text droneInfoText;
    public Text PlayerMoneyText;
    public UIObjectPreview previewScript;
    public GameObject buttonRestore;
    public GameObject buttonUpgrades;
    [HideInInspector] public PlayerScript PS;
    public AudioSource buySound;

    /// <summary>
    /// Index into drone_scripts of the drone last passed to SelectDrone. It is 0 until a drone is
    /// selected.
    /// </summary>
    int currentDroneNr;
    public GameObject droneUpgradeObj;
    public GameObject droneUpgradeInfoObj;
    /// <summary>
    /// Upgrade panel clones made by SelectDrone. They are destroyed at the next selection so panels
    /// don't pile up.
    /// </summary>
    public List<GameObject> created_upgrades;
    /// <summary>
    /// Info rows for bought modules made by ShowUpgradesInfo, replaced each time it runs.
    /// </summary>
    public List<GameObject> created_upgrades_2;

    /// <summary>
    /// Every drone's showcase and button state is set up here. DisableDroneShowcases and
    /// SelectDrone depend on assigned_showcase_object, which is filled in this step.
    /// </summary>
    private void OnEnable()
    {
        if (PS == null) {
            PS = FindObjectOfType<PlayerScript>();
        }

        if (drone_scripts.Count > 0) {
            for (int i = 0; i < drone_scripts.Count; i++) {
                drone_scripts[i].AssignShowcase();
                drone_scripts[i].CheckButton();
            }
        }
        PlayerMoneyText.text = PS.moneyAm.ToString() + "$";
    }

    /// <summary>
    /// Clears the old rows, then clones the template row once for each module of the current drone
    /// whose pref is 1 and labels it with the localized module name. Both SelectDrone and
    /// DroneUpgradePanel.BuyUpgrade call it, so the list follows purchases at once.
    /// </summary>
    public void ShowUpgradesInfo()
    {
        if (created_upgrades_2.Count > 0)
        {
            foreach (GameObject g in created_upgrades_2)
            {
                Destroy(g);
            }
            created_upgrades_2.Clear();
        }

        for (int i = 0; i < drone_scripts[currentDroneNr].drone_upgrades.Count; i++)
        {
            if (SPrefs.GetInt(drone_scripts[currentDroneNr].drone_upgrades[i].drone_upgrade_pref) == 1)
            {
                // Each clone goes under the template's own parent with the template's scale, so it
                // sits in the same layout group.
                Transform where2 = droneUpgradeInfoObj.transform.parent;
                GameObject go = Instantiate(droneUpgradeInfoObj, where2);
                go.transform.localScale = droneUpgradeInfoObj.transform.localScale;
                go.gameObject.SetActive(true);
                go.GetComponentInChildren<Text>().text = BridaVo.Manager.GetText(drone_scripts[currentDroneNr].drone_upgrades[i].module_name);
                created_upgrades_2.Add(go);
            }
        }
    }

    /// <summary>
    /// Reads PS.item_IDs by using the drone's item_ID as the list index. Restoring needs both spare
    /// carry weight and enough money. For example, with restore_cost 500 and 800$, the player is
    /// left with 300$ and one more unit of the item.
    /// </summary>
    public void RestoreDrone()
    {
        float neededWeight = PS.item_IDs[drone_scripts[currentDroneNr].item_ID].item_weight;

        if (PS.currentWeight + neededWeight<= PS.maxWeight && PS.moneyAm >= drone_scripts[currentDroneNr].restore_cost)
        {
            PS.item_IDs[drone_scripts[currentDroneNr].item_ID].item_amount++;
            PS.currentWeight += neededWeight;
            PS.moneyAm -= drone_scripts[currentDroneNr].restore_cost;
            int prefNr = drone_scripts[currentDroneNr].item_ID;
            string itemPref = "Item_" + prefNr.ToString();
            // Marks the item pref for this item ID as owned before the money is saved.
            SPrefs.SetInt(itemPref, 1);
            PS.SaveMoneyAmount();
            // Selecting the same drone again rebuilds the view, so the lost label and restore
            // button follow the new item amount.
            SelectDrone(currentDroneNr);
            buySound.Play();
            PlayerMoneyText.text = PS.moneyAm.ToString() + "$";
        }
    }

    /// <summary>
    /// A drone counts as lost when its assigned item record holds zero or fewer units. That case
    /// shows the restore button with its price and hides the upgrades button.
    /// </summary>
    public void SelectDrone(int droneNr)
    {
        // All showcases are hidden first, so only the chosen drone's model is active at the end.
        DisableDroneShowcases();

        bool isTaken = false;
        int prefNr = drone_scripts[droneNr].item_ID;
        string nr = "Item_" + prefNr.ToString();

        if (drone_scripts[droneNr].assigned_item_ID.item_amount <= 0)
        {
            isTaken = true;
        }

        currentDroneText.text = "Drones > " + drone_scripts[droneNr].drone_name;
        activatedShopObject.SetActive(true);
        currentDroneNr = droneNr;
        droneNameText.text = drone_scripts[droneNr].drone_name;
        if (created_upgrades.Count>0)
        {
            foreach(GameObject g in created_upgrades)
            {
                Destroy(g);
            }
            created_upgrades.Clear();
        }

        if (isTaken)
        {
            droneNameText.text += "<color=red> [" + BridaVo.Manager.GetText("lost") + "]</color>";
            buttonRestore.SetActive(true);
            buttonUpgrades.SetActive(false);
            buttonRestore.GetComponentInChildren<Text>().text = BridaVo.Manager.GetText("restore") + " (" + drone_scripts[droneNr].restore_cost.ToString() + "$)";
        }
        else
        {
            buttonRestore.SetActive(false);
            buttonUpgrades.SetActive(true);
        }

        for (int i = 0; i< drone_scripts[droneNr].drone_upgrades.Count; i++)
        {
            // One panel per upgrade, each given the upgrade index, the drone index and this shop,
            // so DroneUpgradePanel can read the entry back and call ShowUpgradesInfo.
            GameObject go = Instantiate(droneUpgradeObj,droneUpgradeObj.transform.parent);
            go.transform.localScale = droneUpgradeObj.transform.localScale;
            go.GetComponent<DroneUpgradePanel>().SetNewUpgrade(i,droneNr,this);
            go.gameObject.SetActive(true);
            created_upgrades.Add(go.gameObject);
        }

        string move = BridaVo.Manager.GetText("speed");
        string dist = BridaVo.Manager.GetText("distance");
        string bat = BridaVo.Manager.GetText("battery");

        // Builds three lines. With speed 5, distance 25 and battery 3000 the text reads "<speed>:
        // 5", "<distance>: 25m", "<battery>: 3000mAh", with localized labels.
        droneInfoText.text = move + ": " + drone_scripts[droneNr].move_speed.ToString() + "\n" + dist + ": " + drone_scripts[droneNr].max_distance.ToString() + "m" + "\n" + bat + ": " + drone_scripts[droneNr].battery_capacity.ToString() + "mAh";

        drone_scripts[droneNr].assigned_showcase_object.SetActive(true);
        previewScript.SelectNewObject(drone_scripts[droneNr].assigned_showcase_object, false);
        ShowUpgradesInfo();
    }

    /// <summary>
    /// Leaving the screen hides all showcases, clears the preview and closes the detail panel.
    /// </summary>
    public void OnDisable () {
        UnselectDrone();
    }

    public void DisableDroneShowcases()
    {
        for (int i = 0; i < drone_scripts.Count; i++) {
            drone_scripts[i].assigned_showcase_object.SetActive(false);
        }
    }

    public void UnselectDrone()
    {
        DisableDroneShowcases();
        previewScript.Clear();
        activatedShopObject.SetActive(false);
    }
}
