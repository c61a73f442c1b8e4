/*
 * Makes an NPC a pickpocket target. Start finds the manager, scales anger_speed by difficulty,
 * detects a SidewalkAI or AI component, and reads an SPrefs key to decide whether the NPC was
 * already robbed. While no round runs, each frame the object nominates itself on the manager if it
 * is the player's detected NPC within 3 units and is not fleeing or surprised. Was_Caught applies
 * the consequences when a round ends with the player caught.
 */
using UnityEngine;

public class Pickpocket_Object : MonoBehaviour
{
    [HideInInspector]
    public float anger_speed = 0.5f;

    public int difficulty;

    public bool is_tutorial;
    public int[] random_Item_IDs;

    public int chance_money;

    public bool already_pickpocketed;
    Pickpocket_Manager PickpocketManager;

    Transform player;

    public bool advance_story_if_pickpocketed = true;
    public string story_name = "story12_pickpocket";

    [HideInInspector]
    public SidewalkAI sidewalk_AI;
    [HideInInspector]
    public AI normal_AI;

    public bool is_x10XP;
    PlayerScript PS;

    // Start is called before the first frame update
    void Start()
    {
        PickpocketManager = GameObject.Find("PICKPOCKET").GetComponent<Pickpocket_Manager>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
        PS = player.GetComponent<PlayerScript>();

        // Runs once: 0.5 × (difficulty+1) × 0.25, so difficulty 0 gives 0.125 and difficulty 3
        // gives 0.5.
        anger_speed *= (difficulty + 1) * 0.25f;


        if (gameObject.GetComponent<SidewalkAI>())
        {
            sidewalk_AI = gameObject.GetComponent<SidewalkAI>();
        }
        if (gameObject.GetComponent<AI>())
        {
            normal_AI = gameObject.GetComponent<AI>();
        }

        // The sidewalk component is checked first. Its key is the GameObject name, while a regular
        // AI uses TenantName, matching the keys Success records. An unrobbed target also gets
        // is_x10XP.
        if(sidewalk_AI != null)
        {
            if (SPrefs.GetInt(transform.name) >= 1)
            {
                already_pickpocketed = true;
            } else {
                already_pickpocketed = false;
                is_x10XP = true;
            }
        }
        else if(normal_AI != null)
        {
            if (SPrefs.GetInt(normal_AI.TenantName) >= 1)
            {
                already_pickpocketed = true;
            } else {
                already_pickpocketed = false;
                is_x10XP = true;
            }
        }
    }

    /// <summary>
    /// A sidewalk NPC is surprised and starts a police chase with no AI reference. A regular AI
    /// loses 150 peace, flees home to call the cops, and is passed to the chase.
    /// </summary>
    public void Was_Caught()
    {
        if (sidewalk_AI != null)
        {
            sidewalk_AI.Surprised();
            player.GetComponent<PlayerScript>().StartPoliceChase(1, null);
        }
        if (normal_AI != null)
        {
            normal_AI.peace_amount -= 150;
            normal_AI.EscapeHomeAndCallCops();
            player.GetComponent<PlayerScript>().StartPoliceChase(1, normal_AI);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Nominations overwrite one another, so when several targets qualify, the one whose Update
        // runs last in the frame becomes the target.
        if (!PickpocketManager.isOn)
        {
            float dist_to_thisObj = Vector3.Distance(transform.position, player.transform.position);
            if (PS.detected_NPC_object == gameObject && dist_to_thisObj < 3f)
            {
                if (sidewalk_AI != null)
                {
                    if (sidewalk_AI.surprised || sidewalk_AI.escape)
                    {
                        PickpocketManager.can_pickpocket = false;
                    } else {
                        PickpocketManager.pickpocket_Target = this;
                        // Zeroing the timer keeps the manager's prompt alive for as long as this
                        // target keeps qualifying.
                        PickpocketManager.canPickpocket_off = 0;
                        PickpocketManager.can_pickpocket = true;
                    }
                } else {
                    if (normal_AI != null)
                    {
                        if (normal_AI.Escape_Home || normal_AI.OutOfHouse)
                        {
                            PickpocketManager.can_pickpocket = false;
                        } else {
                            PickpocketManager.pickpocket_Target = this;
                            PickpocketManager.canPickpocket_off = 0;
                            PickpocketManager.can_pickpocket = true;
                        }
                    } else {
                        // A target with neither AI component nominates itself only when it is a
                        // tutorial.
                        if (is_tutorial)
                        {
                            PickpocketManager.pickpocket_Target = this;
                            PickpocketManager.canPickpocket_off = 0;
                            PickpocketManager.can_pickpocket = true;
                        }
                    }
                }
            }
        }
    }
}
