using UnityEngine;


/// <summary>
/// Plain serialized data; its Start and Update are never called by Unity because it is not a
/// component.
/// </summary>
[System.Serializable]
public class DroneUpgrade
{
    [SerializeField] public int module_nr = 1;
    [SerializeField] public string module_name = "Speed Module";
    /// <summary>
    /// This save key marks the upgrade as bought when it holds 1, so each upgrade needs its own
    /// key.
    /// </summary>
    [SerializeField] public string drone_upgrade_pref = "Drone1_Upgrade1";
    [SerializeField] public int upgrade_cost;
    [SerializeField] public int required_level;
    [SerializeField] public int move_speed_upgrade;
    [SerializeField] public int distance_upgrade;
    [SerializeField] public int battery_upgrade;
    [SerializeField] public bool extra_stealth_stage1;
    [SerializeField] public bool loot_module;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
