/*
 * Fills one upgrade row in the drone shop and handles buying it. DroneTech.SelectDrone calls
 * SetNewUpgrade with the upgrade and drone indices, and the row keeps those and the shop so
 * BuyUpgrade can work later. A purchase is saved in the upgrade's pref as 1, and that same pref
 * decides between the bought, buy and locked states.
 */
using UnityEngine;
using UnityEngine.UI;

public class DroneUpgradePanel : MonoBehaviour
{
    public int module_number;
    public Text moduleTxt;
    public Text upgradesTxt;
    public Text priceTxt;
    public GameObject buyButton;
    public GameObject lockedObject;
    public GameObject boughtObj;
    public Text requiredLvl;
    int savedDroneNr;
    int savedUpgradeNr;
    DroneUpgrade upgradeScriptSave;
    DroneTech droneTechSave;

    /// <summary>
    /// SetNewUpgrade must run before BuyUpgrade, because BuyUpgrade uses the cached upgrade and
    /// shop.
    /// </summary>
    public void SetNewUpgrade(int upgradeInt, int droneNr, DroneTech droneTech)
    {
        DroneUpgrade script = droneTech.drone_scripts[droneNr].drone_upgrades[upgradeInt];
        upgradeScriptSave = script;
        droneTechSave = droneTech;
        upgradesTxt.text = "";
        moduleTxt.text = BridaVo.Manager.GetText(script.module_name);

        savedDroneNr = droneNr;
        savedUpgradeNr = upgradeInt;

        // Pref 0 means not bought. Then the player's level picks between the buy button and the
        // locked notice that shows the level required.
        if (SPrefs.GetInt(script.drone_upgrade_pref) == 0)
        {
            boughtObj.SetActive(false);
            if (droneTech.PS.currentLvl >= script.required_level)
            {
                buyButton.SetActive(true);
                lockedObject.SetActive(false);
            }
            else
            {
                lockedObject.SetActive(true);
                buyButton.SetActive(false);
                requiredLvl.text = BridaVo.Manager.GetText("required") + ": " + script.required_level.ToString() + " LVL";
            }
        }
        else
        {
            buyButton.SetActive(false);
            lockedObject.SetActive(false);
            boughtObj.SetActive(true);
        }

        priceTxt.text = script.upgrade_cost.ToString() + "$";

        // Stat lines are added only for positive values or set flags. For example, speed 2 and
        // distance 10 give "move_speed +2" and "distance +10m", each on its own line.
        int nawias = script.module_nr;

        if (script.move_speed_upgrade>0)
        {
            upgradesTxt.text += BridaVo.Manager.GetText("move_speed") + " +" + script.move_speed_upgrade.ToString() + "\n";
        }
        if (script.distance_upgrade > 0)
        {
            upgradesTxt.text += BridaVo.Manager.GetText("distance") + " +" + script.distance_upgrade.ToString() + "m" + "\n";
        }
        if (script.battery_upgrade > 0)
        {
            upgradesTxt.text += BridaVo.Manager.GetText("battery") + " +" + script.battery_upgrade.ToString() + "mAh" + "\n";
        }
        if (script.extra_stealth_stage1)
        {
            upgradesTxt.text += BridaVo.Manager.GetText("extra_stealth_module_desc") + "\n";
        }
        if (script.loot_module)
        {
            upgradesTxt.text += BridaVo.Manager.GetText("loot_detection_module_desc") + "\n";
        }
    }

    /// <summary>
    /// The purchase goes ahead only if money covers upgrade_cost. Otherwise nothing changes.
    /// </summary>
    public void BuyUpgrade()
    {
        if (droneTechSave.PS.moneyAm >= upgradeScriptSave.upgrade_cost)
        {
            droneTechSave.PS.moneyAm -= upgradeScriptSave.upgrade_cost;
            // The pref is set before ShowUpgradesInfo runs, so the refreshed list already includes
            // this module.
            SPrefs.SetInt(upgradeScriptSave.drone_upgrade_pref, 1);
            buyButton.SetActive(false);
            boughtObj.SetActive(true);
            droneTechSave.ShowUpgradesInfo();
            droneTechSave.PS.SaveMoneyAmount();
            droneTechSave.buySound.Play();
            droneTechSave.PlayerMoneyText.text = droneTechSave.PS.moneyAm.ToString() + "$";
        }
    }
}
