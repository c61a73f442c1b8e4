/*
 * Manages one assigned drone item. FindDrone or DronePickedUp calls AssignDrone, which caches the
 * drone's DroneMovement, copies range, battery, stealth and loot settings from the matching
 * DroneTech shop entry, and applies bought upgrades once. ActivateDrone toggles flight: it swaps
 * cameras, lifts the drone above PS, parks joystick_character where PS stood and takes the drone
 * out of the inventory count. The next call reverses this and either returns the drone to the
 * inventory or drops it as a pickup. Update polls the activate_drone button. While flying it
 * drains battery, tracks signal range and spotting, builds the HUD text, and calls ActivateDrone
 * when battery, signal, spotting or a police chase ends the flight.
 */
using HighlightPlus;
using Rewired;
using SensorToolkit;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DroneManager : MonoBehaviour
{
    public GameObject droneCam;
    public GameObject droneObj;
    /// <summary>
    /// Cached in Start from droneCam; Update sets its isObstructed flag from wallSensor on every
    /// flying frame.
    /// </summary>
    DroneCamera droneCamScript;
    public RaySensor wallSensor;
    public PlayerScript PS;
    public GameObject joystick_character;
    /// <summary>
    /// True while the drone is flying; only ActivateDrone flips it.
    /// </summary>
    public bool activated;
    public bool viewBlocked;
    /// <summary>
    /// While true, Update copies the drone's position and rotation onto PS every frame; set on
    /// launch and cleared on recall.
    /// </summary>
    bool playerAttach;
    public Light flashlight;
    public Text activateDroneTxt;
    /// <summary>
    /// Localized battery label, fetched once in AssignDrone and reused by the per-frame HUD string.
    /// </summary>
    string batteryTranslated;
    public Image batteryFill;
    public Text mainInfoTxt;
    public AudioSource droneSignalSound;
    public CanvasGroup fadeCanvas;
    /// <summary>
    /// Set on any paused frame so the first unpaused frame rebuilds the key prompts through
    /// ActivateInfo, picking up the current binding.
    /// </summary>
    bool reviseInfo;
    float losingSignalTimer;
    string deactivateDrone;
    public GameObject activateDroneObj;
    DroneMovement drone_movement_script;
    string batteryString;
    public ItemID assigned_drone_script;
    /// <summary>
    /// Charge in percent. Dividing by 100 gives the batteryFill amount; at 0 or below a flight ends
    /// and launches are refused.
    /// </summary>
    public float battery = 100;
    public Image droneSignalFill;
    public GameObject droneSignalObj;
    /// <summary>
    /// Signal strength, from 1 down to 0 while the drone is beyond droneMaxDistance; reset to 1 as
    /// soon as it is back in range.
    /// </summary>
    float losingSignalF;
    /// <summary>
    /// Range in metres before the signal starts fading; replaced by the shop entry's max_distance
    /// on assignment.
    /// </summary>
    float droneMaxDistance = 25;
    /// <summary>
    /// Battery capacity used as the drain divisor in Update; replaced by the shop entry's
    /// battery_capacity on assignment.
    /// </summary>
    float savedBattery = 3000;
    public DroneTech droneTech;
    public DroneShopScript shopScriptAttach;
    bool extraStealthStage1;
    public bool displayLootInfo;
    Transform saveCam;
    public bool JoystickCharacterSpotted;
    /// <summary>
    /// Seconds joystick_character has been spotted without a break; reset on any frame it is not.
    /// </summary>
    float NPCspottedTimer;
    bool wasOnPossesionOnStart;
    public Tutorial tutorialScript;
    /// <summary>
    /// Every Pickupable in the scene, inactive ones included. Cached once on the first unpaused
    /// frame and used to show or hide their value labels during flight.
    /// </summary>
    public Pickupable[] pickupables;
    bool findPickupables = true;
    void Start()
    {
        droneCamScript = droneCam.GetComponent<DroneCamera>();
        // Runs as a coroutine so the saved drone ID is read after the half-second delay, not in
        // this frame.
        StartCoroutine(FindDrone());
        saveCam = PS.cam;
    }
    /// <summary>
    /// Receives the spotting state for joystick_character; Update ends the flight once it stays
    /// true for more than one second.
    /// </summary>
    public void JoystickCharacterSeen(bool seen)
    {
        JoystickCharacterSpotted = seen;
    }

    public IEnumerator FindDrone()
    {
        yield return new WaitForSecondsRealtime(0.5f); //wait until save game finishes loading

        // An ID of 0 or below means no drone is saved. Every inventory entry with the saved ID and
        // a positive amount is assigned in turn, so with several matches the last one stays
        // assigned.
        int actualDroneID = SPrefs.GetInt("Drone");
        if(actualDroneID > 0)
        {
            for (int i = 0; i < PS.item_IDs.Count; i++)
            {
                if (PS.item_IDs[i].item_ID == actualDroneID && PS.item_IDs[i].item_amount > 0)
                {
                    AssignDrone(PS.item_IDs[i]);
                }
            }
        }
        
    }

    /// <summary>
    /// Clears the assignment and hides the launch prompt; Update then ignores the activate_drone
    /// button because assigned_drone_script is null.
    /// </summary>
    public void UnassignDrone()
    {
        assigned_drone_script = null;
        activateDroneObj.SetActive(false);
    }

    /// <summary>
    /// A picked-up drone becomes the assigned one only if none is assigned yet; otherwise the
    /// current assignment is kept.
    /// </summary>
    public void DronePickedUp(ItemID itemScr)
    {
        if (assigned_drone_script == null)
        {
            AssignDrone(itemScr);
        }
    }

    /// <summary>
    /// Binds a drone item: caches its object and movement script, builds the launch prompt, then
    /// finds the DroneTech entry with the same item_ID and copies its values. If no entry matches,
    /// droneMaxDistance, savedBattery and the two flags keep their previous values.
    /// </summary>
    public void AssignDrone(ItemID itemScript)
    {
        assigned_drone_script = itemScript;
        droneObj = itemScript.droneObject;
        drone_movement_script = droneObj.GetComponent<DroneMovement>();
        batteryTranslated = BridaVo.Manager.GetText("battery");
        ActivateInfo();
        activateDroneObj.SetActive(true);

        for (int i = 0;i<droneTech.drone_scripts.Count;i++)
        {
            if (droneTech.drone_scripts[i].item_ID == assigned_drone_script.item_ID)
            {
                shopScriptAttach = droneTech.drone_scripts[i];
                droneMaxDistance = shopScriptAttach.max_distance;
                savedBattery = shopScriptAttach.battery_capacity;
                extraStealthStage1 = shopScriptAttach.stage1stealth;
                displayLootInfo = shopScriptAttach.displayLootInfo;
                // appliedChanges guards the additive upgrades. Reassigning the same drone, for
                // example after recalling it far away and picking it up again, therefore does not
                // stack them a second time.
                if (!shopScriptAttach.appliedChanges)
                {
                    ApplyUpgrades();
                    
                }
                shopScriptAttach.appliedChanges = true;
                
                break;
            }
        }
        
    }

    /// <summary>
    /// Adds every upgrade whose SPrefs flag equals 1 into the shop entry and into movement profile
    /// 2, then recopies the shop values into this manager. The additions accumulate, so running it
    /// twice for one entry would apply them twice.
    /// </summary>
    public void ApplyUpgrades()
    {
        DroneMovement droneMovement = droneObj.GetComponent<DroneMovement>();
        for (int u = 0;u< shopScriptAttach.drone_upgrades.Count;u++)
        {
            if(SPrefs.GetInt(shopScriptAttach.drone_upgrades[u].drone_upgrade_pref)==1)
            {
                if(shopScriptAttach.drone_upgrades[u].move_speed_upgrade > 0)
                {
                    droneMovement.profiles[2].maxForwardSpeed += shopScriptAttach.drone_upgrades[u].move_speed_upgrade;
                    droneMovement.profiles[2].maxSidewaySpeed += shopScriptAttach.drone_upgrades[u].move_speed_upgrade / 2;
                    droneMovement.profiles[2].movementForwardSpeed += shopScriptAttach.drone_upgrades[u].move_speed_upgrade;
                    droneMovement.profiles[2].sideMovementSpeed += shopScriptAttach.drone_upgrades[u].move_speed_upgrade / 2;
                    // Speed upgrades shorten slowDownTime by the gain divided by 25, floored at
                    // 0.01 so it never reaches zero or goes negative.
                    droneMovement.profiles[2].slowDownTime -= shopScriptAttach.drone_upgrades[u].move_speed_upgrade / 25;
                    if(droneMovement.profiles[2].slowDownTime <= 0.01f)
                    {
                        droneMovement.profiles[2].slowDownTime = 0.01f;
                    }
                }
                // Range and battery upgrades are added whether or not move_speed_upgrade is
                // positive.
                shopScriptAttach.max_distance += shopScriptAttach.drone_upgrades[u].distance_upgrade;
                shopScriptAttach.battery_capacity += shopScriptAttach.drone_upgrades[u].battery_upgrade;

                if(shopScriptAttach.drone_upgrades[u].extra_stealth_stage1)
                {
                    shopScriptAttach.stage1stealth = true;
                }
                if (shopScriptAttach.drone_upgrades[u].loot_module)
                {
                    shopScriptAttach.displayLootInfo = true;
                }
                
            }

        }
        // These copies are needed because AssignDrone read the shop values before the upgrades
        // were added to them.
        displayLootInfo = shopScriptAttach.displayLootInfo;
        extraStealthStage1 = shopScriptAttach.stage1stealth;
        savedBattery = shopScriptAttach.battery_capacity;
        droneMaxDistance = shopScriptAttach.max_distance;
    }

    public void ActivateInfo()
    {
        // Reads the first element bound to activate_drone for Rewired player 0. When no map has it
        // the null-conditional yields null, and concatenation prints that as empty, giving a bare
        // "[]".
        string drone_key = ReInput.players.GetPlayer(0).controllers.maps.GetFirstElementMapWithAction("activate_drone", true)?.elementIdentifierName;
        activateDroneTxt.text = BridaVo.Manager.GetText(assigned_drone_script.item_name)+ " ["+ drone_key + "]";
        deactivateDrone = BridaVo.Manager.GetText("deactivate_drone") + " [" + drone_key + "]";
    }
    /// <summary>
    /// Runs every frame whether or not the drone is flying: pause handling, HUD fade and battery
    /// bar first, flight logic only while activated, and the launch/recall button last.
    /// </summary>
    void Update()
    {
        if(Time.timeScale <= 0)
        {
            reviseInfo = true;
        }
        else
        {
            if (reviseInfo)
            {
                reviseInfo = false;
                if (assigned_drone_script != null)
                {
                    ActivateInfo();
                }
            }
            if(findPickupables)
            {
                findPickupables = false;
                // The true argument includes inactive objects, so value labels on disabled pickups
                // are found too.
                pickupables = FindObjectsOfType<Pickupable>(true);
            }
        }

        // Launch and recall both set alpha to 1; at 2 per second the fade takes half a second.
        if (fadeCanvas.alpha > 0f)
        {
            fadeCanvas.alpha -= Time.deltaTime * 2f;
        }

        batteryFill.fillAmount = battery / 100f;
        if (activated)
        {
            // Keeps the tutorial popup hidden while flying; recall shows it again only if the
            // Tutorial_Popup pref is 1.
            tutorialScript.tutorial_popup.SetActive(false);
            if(PS.rewiredPlayer.GetButtonDown("open_inv"))
            {
                PS.warningSpawner.SpawnMessage("leave_drone_to_use_inv");
            }
            if(JoystickCharacterSpotted)
            {
                NPCspottedTimer += Time.deltaTime;
                
                // Spotting must last more than one second in a row. The timer is reset when it
                // fires and on any frame without spotting, so brief glimpses never end the flight.
                if(NPCspottedTimer > 1f)
                {
                    NPCspottedTimer = 0;
                    JoystickCharacterSpotted = false;
                    ActivateDrone();
                    PS.warningSpawner.SpawnWarning("youwereseen");
                }
            }
            else
            {
                NPCspottedTimer = 0;
            }

            // A police chase ends the flight through ActivateDrone; the button path also refuses
            // launches during a chase.
            if(PS.isPoliceChase)
            {
                ActivateDrone();
                PS.warningSpawner.SpawnWarning("drone_police");
            }
            mainInfoTxt.enabled = true;
            // At 20% or below, the percentage is wrapped in a rich-text color tag.
            if(battery > 20)
            {
                batteryString = batteryTranslated + ": " + Mathf.RoundToInt(battery).ToString() +"%";
            }
            else
            {
                batteryString = batteryTranslated + ": <color=#FF5D5D>" + Mathf.RoundToInt(battery).ToString() + "%</color>";
            }
            // Drain per second is 1750/savedBattery above a speed of 1 and 1250/savedBattery
            // otherwise. With the default 3000 that is about 0.58 and 0.42 percent per second, so
            // a full battery lasts roughly 171 s moving or 240 s hovering.
            if(drone_movement_script.ourDrone.velocity.magnitude > 1)
            {
                battery -= Time.deltaTime / (savedBattery / 1750);
            }
            else
            {
                battery -= Time.deltaTime / (savedBattery / 1250);
            }
            // Measured to joystick_character, which stays where the flight began.
            float dist = Vector3.Distance(droneObj.transform.position, joystick_character.transform.position);
            string distanceLine = "";
            if(battery <= 0)
            {
                ActivateDrone();
                PS.warningSpawner.SpawnWarning("drone_battery_dead");
            }
            if (dist < droneMaxDistance)
            {
                distanceLine = BridaVo.Manager.GetText("distance") + ": " + Mathf.RoundToInt(dist).ToString() + "m";
                droneSignalObj.SetActive(false);
                droneSignalSound.volume = 0f;
                losingSignalTimer = 0f;
                losingSignalF = 1f;
            }
            else
            {
                distanceLine = BridaVo.Manager.GetText("distance") + ":<color=#FF5D5D> " + Mathf.RoundToInt(dist).ToString() + "m</color>";
                droneSignalObj.SetActive(true);
                droneSignalSound.volume = 0.6f;
                // Out of range, strength falls by a tenth per second, so the signal is lost after
                // 10 s continuously beyond droneMaxDistance.
                losingSignalF -= (Time.deltaTime/10f);
                droneSignalFill.fillAmount = losingSignalF;
                if (losingSignalF <= 0)
                {
                    ActivateDrone();
                    PS.warningSpawner.SpawnWarning("lost_drone_signal");
                }
                losingSignalTimer += Time.deltaTime;
            }
            // Rebuilt every flying frame as four lines: distance, max range, battery and the
            // deactivate prompt.
            mainInfoTxt.text = distanceLine + "\n"+BridaVo.Manager.GetText("max_distance") + ": "+droneMaxDistance.ToString()+"m"+"\n" + batteryString + "\n" + deactivateDrone;
            if (wallSensor.DetectedObjects.Count > 0)
            {
                droneCamScript.isObstructed = true;
            }
            else
            {
                droneCamScript.isObstructed = false;
            }
            if (playerAttach)
            {
                // Keeps PS.transform on the drone during flight; recall moves PS back beside
                // joystick_character.
                PS.transform.position = droneObj.transform.position;
                PS.transform.rotation = droneObj.transform.rotation;
            }

        }
        else
        {
            mainInfoTxt.enabled = false;
        }

        // A press acts only when unpaused, with a drone assigned, and while PS is not hiding,
        // carrying, taking a call, in a phone conversation or using the radial menu.
        if (PS.rewiredPlayer.GetButtonDown("activate_drone") && Time.timeScale > 0 && !PS.isHiding && !PS.isCarrying && !PS.callIncoming && !PS.having_phone_convo && !PS.radial_menu.RadialMenuActive && assigned_drone_script != null)
        {
            // A dead battery or a police chase blocks the press with a warning before
            // ActivateDrone is reached, both for launching and for recalling.
            if (battery <= 0)
            {
                PS.warningSpawner.SpawnWarning("drone_battery_dead");
                return;
            }
            if (PS.isPoliceChase)
            {
                PS.warningSpawner.SpawnWarning("drone_police");
                return;
            }
            ActivateDrone();
        }
    }
    /// <summary>
    /// Toggles flight. The location check runs before the toggle, so a refused call leaves
    /// activated unchanged, both for launches and for the recalls Update triggers.
    /// </summary>
    public void ActivateDrone()
    {
        // Launching is allowed only on the map named "Demo Map", and not while PS.is_in_vehicle or
        // PS.isInside is set.
        if(PS.GM.loaded_map_name != "Demo Map" || PS.is_in_vehicle || PS.isInside)
        {
            PS.warningSpawner.SpawnWarning("cant_launch_drone_location");
            return;
        }
        activated = !activated;
        if (activated)
        {
            if(PS.isOnPossesion)
            {
                wasOnPossesionOnStart = true;
            }
            else
            {
                wasOnPossesionOnStart = false;
            }
            
            PS.HideWeapons();
            PS.ActivateControls(11);
            droneSignalSound.volume = 0;
            droneSignalSound.enabled = true;
            PS.MainCam.gameObject.SetActive(false);

            for(int i =0;i< pickupables.Length;i++)
            {
                if (pickupables[i].spawnedValueText != null)
                {
                    pickupables[i].spawnedValueText.SetActive(true);
                }
            }

            PS.PMB.enabled = false;
            PS.PCB.enabled = false;
            // The drone starts 3 units above PS; its camera sits 2 units above and 3 units behind
            // it on the world z axis.
            droneObj.transform.position = new Vector3(PS.transform.position.x, PS.transform.position.y + 3f, PS.transform.position.z);
            droneCam.transform.position = new Vector3(droneObj.transform.position.x, droneObj.transform.position.y + 2f, droneObj.transform.position.z - 3f);
            droneCam.gameObject.SetActive(true);
            droneObj.SetActive(true);
            // joystick_character is placed 0.829 below PS's origin where the flight begins; recall
            // later puts PS 1 unit above it.
            joystick_character.transform.position = new Vector3(PS.transform.position.x, PS.transform.position.y - 0.829f, PS.transform.position.z);
            joystick_character.SetActive(true);
            fadeCanvas.alpha = 1f;
            activateDroneObj.SetActive(false);
            // Launching removes one drone from the item count and its weight from
            // PS.currentWeight; recall either adds them back or drops the drone as a pickup.
            assigned_drone_script.item_amount -= 1;
            PS.currentWeight -= assigned_drone_script.item_weight;
            playerAttach = true;
            return;
        }
        PS.ActivateControls(0);

        for (int i = 0; i < pickupables.Length; i++)
        {
            if(pickupables[i].spawnedValueText != null)
            {
                pickupables[i].spawnedValueText.SetActive(false);
            }
        }

        if (SPrefs.GetInt("Tutorial_Popup") == 1)
        {
            tutorialScript.tutorial_popup.SetActive(true);
        }
        mainInfoTxt.enabled = false;
        droneSignalObj.SetActive(false);
        fadeCanvas.alpha = 1f;
        PS.PMB.enabled = true;
        PS.PCB.enabled = true;
        PS.MainCam.gameObject.SetActive(true);
        playerAttach = false;
        droneSignalSound.enabled = false;
        // PS is moved back before the distance check, so the check measures how far the drone
        // ended up from where the flight began.
        PS.transform.position = new Vector3(joystick_character.transform.position.x, joystick_character.transform.position.y + 1f, joystick_character.transform.position.z);
        droneCam.gameObject.SetActive(false);
        droneObj.SetActive(false);
        joystick_character.SetActive(false);
        // Beyond 5 units, a copy of drop_object is spawned at the drone with add_any_XP off and
        // its drone icon shown. The assignment is cleared, so the launch prompt stays hidden until
        // a drone is picked up through DronePickedUp.
        if (Vector3.Distance(droneObj.transform.position, PS.transform.position) > 5f)
        {
            GameObject droneScrOut = Instantiate(assigned_drone_script.drop_object, droneObj.transform.position, droneObj.transform.rotation);
            // Copies the prefab's name so the clone lacks Unity's "(Clone)" suffix.
            droneScrOut.transform.name = assigned_drone_script.drop_object.transform.name;
            droneScrOut.GetComponent<Pickupable>().add_any_XP = false;
            droneScrOut.GetComponent<Pickupable>().drone_icon.SetActive(true);
            assigned_drone_script = null;
            Debug.Log("Spawned drone");
            mainInfoTxt.enabled = false;
        }
        else
        {
            assigned_drone_script.item_amount += 1;
            PS.currentWeight += assigned_drone_script.item_weight;
            activateDroneObj.SetActive(true);
        }
    }
}
