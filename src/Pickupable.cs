/*
 * Drives a world object the player can take: a normal item, money, or a heavy item that is
 * carried. Start waits briefly, tags the object, finds the player and the matching ItemID, decides
 * whether the x10 bonus applies, removes already-picked objects and spawns a hidden value label.
 * PickUp runs PickingItem, which plays a sound, shows texts, strips physics and lets Update fly
 * the object to the player before recording and destroying it. Heavy objects instead go through
 * PickUpHeavy, DropHeavy or PlacedInTrunk, while Update keeps their highlight on and swaps its
 * profile by the obstruction sensor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HighlightPlus;
using System.Security.Cryptography;
using TMPro;
using UnityEngine.UI;

public class Pickupable : MonoBehaviour
{
    public bool add_any_XP = true;

    /// <summary>
    /// Start searches the player's item_IDs list for this value; with several matches the last one
    /// wins, and with none itemScript stays unset.
    /// </summary>
    public int item_ID; // Establish an ID for each item

    [HideInInspector]
    public ItemID itemScript;

    [HideInInspector]
    public HighlightEffect highlight;

    private bool can_flash = true;

    GameObject PlayerObj;

    PlayerScript PS;

    GameObject TextSpawn;

    /// <summary>
    /// Set by PickingItem once physics is stripped; from then on Update moves the object toward the
    /// player every frame.
    /// </summary>
    bool picking;

    /// <summary>
    /// True only for a non-money object whose saved "Item_" + name value is 0 and whose name is not
    /// "dropped"; it is passed on to Item_Picked.
    /// </summary>
    [HideInInspector]
    public bool x10XP;

    /// <summary>
    /// When false, Start removes a kinematic Rigidbody. Heavy objects keep theirs because
    /// PickUpHeavy and DropHeavy toggle it.
    /// </summary>
    public bool is_heavy_item;
    public int heavy_carry_array;
    public int heavy_place_position_array;

    /// <summary>
    /// Serves both as the saved key deciding whether a marker spawns and as the text handed to the
    /// marker's UpdateSay.
    /// </summary>
    public string loot_marker_translation_pref;

    public bool is_money;
    public int add_money;
    public bool destroy_if_was_picked;

    public HighlightEffect spawned_flash_effect;

    private HighlightProfile saveProfile;

    float flash_timer;

    /// <summary>
    /// Counts time the highlight has been on; Update clears the highlight after 0.25 s, so anything
    /// wanting it lit must set it again each frame.
    /// </summary>
    private float highlightOff = 0;

    /// <summary>
    /// Guards the profile swap so it runs only when the obstruction state changes, not on every
    /// frame.
    /// </summary>
    bool heavyObstructed = false;

    public bool isCarried;
    public bool wasDropped;

    public Diamond_Marker spawned_marker;

    bool markerUpdated = false;

    public GameObject drone_icon;

    [HideInInspector]
    public GameObject spawnedValueText;
    TextMeshPro txtPro;

    public bool advance_story_if_picked;
    public bool advance_story_if_placed_car;

    public string story_name;

    /// <summary>
    /// Setup sets the tag to "Pickupable", so once it has run, re-enabling the object does not
    /// repeat it.
    /// </summary>
    void OnEnable()
    {
        if(transform.tag != "Pickupable")
        {
            StartCoroutine (Start());
        }
    }


    IEnumerator Start()
    {
        // The realtime wait still elapses while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.1f);

        can_flash = false;

        transform.tag = "Pickupable";

        highlight = gameObject.GetComponent<HighlightEffect>();

        // Kept so that NotObstructed can restore the object's own profile after IsObstructed
        // replaces it.
        saveProfile = highlight.profile;


        // A marker is cloned from the object tagged "DiamondMarker" only when the key is
        // non-empty, its saved value is at least 1, and no marker is assigned yet.
        if (loot_marker_translation_pref != "")
        {
            if (SPrefs.GetInt(loot_marker_translation_pref) >= 1)
            {
                if (spawned_marker == null)
                {
                    GameObject SpawnedMarker = Instantiate(GameObject.FindGameObjectWithTag("DiamondMarker"), transform.position, Quaternion.identity);

                    SpawnedMarker.GetComponent<SpriteRenderer>().color = Color.yellow; 

                    spawned_marker = SpawnedMarker.GetComponent<Diamond_Marker>();

                    spawned_marker.UpdateSay(loot_marker_translation_pref);
                }
            }
        }

        PlayerObj = GameObject.FindGameObjectWithTag("Player");

        PS = PlayerObj.GetComponent<PlayerScript>();

        TextSpawn = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().TextItem3d;

        for (int i = 0; i < PS.item_IDs.Count; i++)
        {
            if (PS.item_IDs[i].GetComponent<ItemID>().item_ID == item_ID)
            {
                itemScript = PS.item_IDs[i].GetComponent<ItemID>();
            }
        }

        
        // Example: an object named "Vase" with saved "Item_Vase" of 0 gets x10XP true; once that
        // value is nonzero it gets false.
        if(SPrefs.GetInt("Item_" + transform.name) == 0 && transform.name != "dropped")
        {
            x10XP = true;
        }

        else
        {
            x10XP = false;

        }

        




        // Destroy takes effect at the end of the frame, so the rest of this method still runs and
        // spawns the value label for an object being removed. Non-money objects go when x10XP is
        // false, money only when the saved value is exactly 1.
        if (is_money == false)
        {
            if(x10XP == false)
            {
                if(destroy_if_was_picked == true)
                {
                    Destroy(gameObject);

                    if(spawned_marker != null)
                    {
                        Destroy(spawned_marker.gameObject);
                    }
                }
            }
        }

        else
        {
            // Money never gets the x10 bonus.
            x10XP = false;

            if (SPrefs.GetInt("Item_" + transform.name) == 1)
            {
                {
                    if(destroy_if_was_picked == true)
                    {
                        Destroy(gameObject);

                        if (spawned_marker != null)
                        {
                            Destroy(spawned_marker.gameObject);
                        }
                    }
                }
            }
        }

        // The label shows itemScript.item_value, so 250 becomes "250$". It stays hidden until
        // Update enables it near the player while the drone is active.
        GameObject cloneVal = Instantiate(PS.GM.valueDroneTextObj, transform.position, Quaternion.identity);
        spawnedValueText = cloneVal;
        txtPro = cloneVal.GetComponentInChildren<TextMeshPro>();

        txtPro.text = itemScript.item_value.ToString() + "$";

        txtPro.enabled = false;

        spawnedValueText.SetActive(true);




        if (is_heavy_item == false)
        {
            if (GetComponent<Rigidbody>() == true && GetComponent<Rigidbody>().isKinematic == true)
            {
                Destroy(GetComponent<Rigidbody>());
            }
        }
    }

    /// <summary>
    /// The story advances only when the flag is set and story_name equals the current story's
    /// description.
    /// </summary>
    public void WasPlacedInCar()
    {
        if (advance_story_if_placed_car == true)
        {
            if (story_name == PS.GM.story_manager.currentStoryScript.story_description)
            {
                PS.GM.story_manager.AdvanceStory();
            }
        }
    }

    /// <summary>
    /// Both branches clone the object named "EMPTY_AUDIOSOURCE" at this position. Items play their
    /// own clip at a random pitch from 0.9 to 1.1, or stay silent without one. Money loads "cash
    /// register" from Resources at volume 0.5 and pitch 1.2.
    /// </summary>
    void Create_Sound_Effect()
    {
        if (!is_money)
        {
            if (itemScript.picked_up_sound != null)
            {
                GameObject sound_object = Instantiate(GameObject.Find("EMPTY_AUDIOSOURCE"), this.transform.position, Quaternion.identity);
                sound_object.GetComponent<AudioSource>().clip = itemScript.picked_up_sound;
                sound_object.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.9f, 1.1f);
                sound_object.GetComponent<AudioSource>().Play();
            }
        }

        else
        {
            GameObject empty_audiosource = GameObject.Find("EMPTY_AUDIOSOURCE");

            AudioClip audioClip = Resources.Load<AudioClip>("cash register");

            GameObject soundObject = Instantiate(empty_audiosource, this.transform.position, Quaternion.identity);
            soundObject.GetComponent<AudioSource>().volume = 0.5F;
            soundObject.GetComponent<AudioSource>().pitch = 1.2f;
            soundObject.GetComponent<AudioSource>().clip = audioClip;
            soundObject.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// The timeline uses scaled time: sound after 0.05 s, visuals and physics removal 0.2 s later,
    /// then 0.225 s of flight before the pickup is recorded and the object destroyed.
    /// </summary>
    public IEnumerator PickingItem()
    {
        yield return new WaitForSeconds(0.05f);

        Create_Sound_Effect();

        yield return new WaitForSeconds(0.2f);

        if (spawned_marker != null)
        {
            Destroy(spawned_marker.gameObject);
        }


        GameObject SpawnedTxt = Instantiate(PS.InstantiateTxt, PS.InstantiateTxt.transform.position, PS.InstantiateTxt.transform.rotation);
        SpawnedTxt.transform.SetParent(PS.InstantiateParent.transform);
        // The name lookup runs even for money, so itemScript must be found for money objects too.
        // An item reads like "<name> [3kg]", money like "50$".
        string textAdd3D = "";
        textAdd3D = (BridaVo.Manager.GetText(itemScript.item_name) + " [" + itemScript.item_weight.ToString() + "kg]");
        if(is_money == true)
        {
            textAdd3D = add_money.ToString() + "$";
        }
        SpawnedTxt.GetComponent<Text>().text = textAdd3D;
        SpawnedTxt.SetActive(true);

        GameObject SpawnedTxt2 = Instantiate(TextSpawn, transform.position, Quaternion.identity);
        SpawnedTxt2.GetComponent<TextMesh>().text = textAdd3D;
        SpawnedTxt2.SetActive(true);

        // With the Rigidbody gone and the colliders off, Update can move the transform without
        // physics or collisions interfering.
        Destroy(transform.GetComponent<Rigidbody>());

        if(transform.GetComponent<BoxCollider>() == true)
        {
            transform.GetComponent<BoxCollider>().enabled = false;
        }

        if(transform.GetComponent<MeshCollider>() == true)
        {
            transform.GetComponent<MeshCollider>().enabled = false;
        }

        picking = true;

        yield return new WaitForSeconds(0.225f);

        // Items are recorded through Item_Picked, while money is added to the list on the object
        // tagged "Picked_Items_List" and to PS.moneyAm.
        if (is_money == false)
        {
            itemScript.Item_Picked(this.transform.name, x10XP, add_any_XP);
        }

        else
        {
            GameObject.FindGameObjectWithTag("Picked_Items_List").GetComponent<Picked_Items_List>().AddNewMoneyObject(this.transform.name);
            PS.moneyAm = PS.moneyAm + add_money;
        }

        // The drone check runs for items and money alike.
        if(itemScript.isDrone == true)
        {
            PS.droneManager.DronePickedUp(itemScript);
        }


        if(advance_story_if_picked == true)
        {
            if(story_name == PS.GM.story_manager.currentStoryScript.story_description)
            {
                PS.GM.story_manager.AdvanceStory();
            }
        }

        if (spawnedValueText != null)
        {
            Destroy(spawnedValueText);
        }

        // Destroying the object also ends the flight that Update performs while picking is true.
        Destroy(gameObject);
    }

    /// <summary>
    /// Records a heavy object through Item_Picked, as PickingItem does for normal items, without
    /// destroying it.
    /// </summary>
    public void HeavyItemSaveXP()
    {
        itemScript.Item_Picked(this.transform.name, x10XP, add_any_XP);
    }

    public void PickUp()
    {
        StartCoroutine(PickingItem());
    }

    /// <summary>
    /// The object is detached from its parent, has its colliders disabled and its Rigidbody made
    /// kinematic. Its transform and heavy_carry_array are then handed to the player script.
    /// </summary>
    public void PickUpHeavy()
    {

        can_flash = false;

        transform.parent = null;  

        if (transform.GetComponent<BoxCollider>() == true)
        {
            transform.GetComponent<BoxCollider>().enabled = false;
        }

        if (transform.GetComponent<MeshCollider>() == true)
        {
            transform.GetComponent<MeshCollider>().enabled = false;
        }

        gameObject.GetComponent<Rigidbody>().isKinematic = true;

        PS.isCarrying = true;

        PS.heavy_drop_prompt.SetActive(true);

        PS.CarryItem = transform;

        PS.CarryItem_PositionArray = heavy_carry_array;

        isCarried = true;
    }

    /// <summary>
    /// Colliders come back as solid and gravity turns on, so the object falls. This needs the
    /// Rigidbody that Start keeps for heavy objects.
    /// </summary>
    public void DropHeavy()
    {

        can_flash = true;

        if (transform.GetComponent<BoxCollider>() == true)
        {
            transform.GetComponent<BoxCollider>().isTrigger = false;
            transform.GetComponent<BoxCollider>().enabled = true;
        }

        if (transform.GetComponent<MeshCollider>() == true)
        {
            transform.GetComponent<MeshCollider>().isTrigger = false;
            transform.GetComponent<MeshCollider>().enabled = true;
        }

        gameObject.GetComponent<Rigidbody>().useGravity = true;

        gameObject.GetComponent<Rigidbody>().isKinematic = false;

        isCarried = false;
    }

    /// <summary>
    /// Colliders come back as triggers, and the Rigidbody is not touched, so it stays kinematic
    /// after PickUpHeavy.
    /// </summary>
    public void PlacedInTrunk()
    {
        isCarried = false;
        can_flash = false;


        if (transform.GetComponent<BoxCollider>() == true)
        {
            transform.GetComponent<BoxCollider>().isTrigger = true;
            transform.GetComponent<BoxCollider>().enabled = true;
        }

        if (transform.GetComponent<MeshCollider>() == true)
        {
            transform.GetComponent<MeshCollider>().isTrigger = true;
            transform.GetComponent<MeshCollider>().enabled = true;
        }

    }

    public void IsObstructed()
    {
        if (heavyObstructed == false)
        {
            heavyObstructed = true;
            highlight.profile = PS.GM.item_cannotdrop_profile;
            highlight.ProfileLoad(PS.GM.item_cannotdrop_profile);
            highlight.highlighted = true;
        }

    }

    public void NotObstructed()
    {
        if (heavyObstructed == true)
        {
            heavyObstructed = false;
            highlight.profile = saveProfile;
            highlight.ProfileLoad(saveProfile);
            highlight.highlighted = true;
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Nothing below can run until the delayed Start has found the player.
        if(PS == null)
        {
            return;
        }

        // If the marker's text is still empty, the label is applied again here, once.
        if(markerUpdated == false)
        {
            if (spawned_marker != null)
            {
                if (spawned_marker.what_to_say == "")
                {
                    spawned_marker.UpdateSay(loot_marker_translation_pref);
                    markerUpdated = true;
                }
            }
        }


        // The value label shows within 10 units only while the drone is active, the value is above
        // 0 and loot info is on. Otherwise it keeps its last state, so at 9.5 units it shows and
        // at 10 it hides.
        if(PS.droneManager.activated == true)
        {
            if (itemScript.item_value > 0)
            {
                if (PS.droneManager.shopScriptAttach.displayLootInfo)
                {
                    if (Vector3.Distance(transform.position, PS.transform.position) < 10)
                    {
                        txtPro.enabled = true;
                    }

                    else
                    {
                        txtPro.enabled = false;
                    }
                }
            }
        }



            // Setting highlighted every frame outruns the 0.25 s auto-off below, so a carried
            // object stays lit.
            if (isCarried == true)
            {
                highlight.highlighted = true;

                if (PS.heavy_item_sensor.IsObstructed == true)
                {
                    IsObstructed();
                }

                else
                {
                    NotObstructed();
                }
            }


        if (picking == true)
        {
            // With t = deltaTime × 4.75, at 60 fps about 8% of the remaining gap closes each
            // frame, so the object eases toward a point 0.5 above the player.
            transform.position = Vector3.Slerp(transform.position, new Vector3(PlayerObj.transform.position.x, PlayerObj.transform.position.y + 0.5f, PlayerObj.transform.position.z), Time.deltaTime * 4.75f);
        }


        // Example: highlighted at time 0, the timer passes 0.25 a few frames later, then resets
        // and turns the highlight off.
        if(highlight.highlighted == true)
        {
            highlightOff = highlightOff + Time.deltaTime;

            if(highlightOff > 0.25f)
            {
                highlightOff = 0;

                highlight.highlighted = false;
            }
        }
    }
}
