/*
 * Runs the pickpocketing minigame. Pickpocket_Object components nominate themselves as
 * pickpocket_Target and set can_pickpocket; Update then fades in a prompt and starts a round on E
 * through Begin_Pickpocket. During a round a target bar slides back and forth while the player
 * steers an arrow with the use_item button. Arrow_Pickpocket reports overlap through is_on_bar,
 * which fills the progress bar, while distance and movement fill an anger bar. Full progress ends
 * in Success, which grants a random item; empty progress, full anger or the NPC noticing ends in
 * Failure. Both outcomes restore walk speed and hide the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pickpocket_Manager : MonoBehaviour
{
    public CanvasGroup pickpocket_prompt;
    public bool can_pickpocket;
    /// <summary>
    /// Seconds since a target last nominated itself. Pickpocket_Object zeroes it each frame it
    /// qualifies, and once it passes 0.1 can_pickpocket is cleared, so the prompt lapses soon after
    /// the player leaves range.
    /// </summary>
    public float canPickpocket_off;
    public Pickpocket_Object pickpocket_Target;
    public GameObject main_obj;

    public Image arrow_image;

    public Image bar_image;
    public BoxCollider bar_collider;
    public Image fill_bar;

    public Image fill_bar_anger;

    public bool is_on_bar;
    float acceleration;
    float accelerationLerp;

    /// <summary>
    /// posX is the arrow's x, clamped to -150..150 in Update; posX_bar is the target bar's x, which
    /// turns around at -80 and 80.
    /// </summary>
    float posX = -150;
    float posX_bar = -115;

    float sizeX = 100;

    /// <summary>
    /// Seconds since the round began; progress and the searching sound only respond after the first
    /// second.
    /// </summary>
    float delayWork;

    float speed_move;
    int direction;

    public bool isOn;

    public AudioSource fail_sound;
    
    public AudioSource foley_searching;

    Transform player;
    PlayerScript PS;

    public bool success_prompt;
    public Animation side_anim;

    public Text pickpocketed_item_name;

    public UIObjectPreview preview_script;

    public GameObject tutorial_object;
    public GameObject tutorialHover;
    public GameObject tutorialGood;

    public GameObject tooClose;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        PS = player.GetComponent<PlayerScript>();
    }

    /// <summary>
    /// Ends the round without a reward. Callers that treat the failure as being caught also call
    /// Was_Caught on the target.
    /// </summary>
    public void Failure()
    {
        isOn = false;
        main_obj.SetActive(false);
        fail_sound.Play();
        foley_searching.Stop();
        PS.PMB.moveSpeed = PS.originalWalkSpeed;
        pickpocket_prompt.alpha = 0;
        if (pickpocket_Target.is_tutorial)
        {
            PS.warningSpawner.SpawnWarning("failure");
        }
    }

    public void Success()
    {
        // A target with no item IDs takes the else branch, which only shows a message.
        if (pickpocket_Target.random_Item_IDs.Length > 0)
        {
            // The int overload of Random.Range excludes the upper bound, so any index from 0 to
            // Length-1 can be picked.
            int randomPickedID = Random.Range(0, pickpocket_Target.random_Item_IDs.Length);
            int itemIDint = pickpocket_Target.random_Item_IDs[randomPickedID];
            side_anim.gameObject.SetActive(true);
            side_anim.Play();

            ItemID pickpocketedItem = null;
            // Scans the player's item list for the picked ID; if several entries match, the last
            // match is kept.
            for (int i = 0; i < PS.item_IDs.Count; i++)
            {
                if (PS.item_IDs[i].item_ID == itemIDint)
                {
                    pickpocketedItem = PS.item_IDs[i];
                }
            }

            // Story advances only when the current story's description equals the target's
            // story_name.
            if (pickpocket_Target.advance_story_if_pickpocketed)
            {
                if (PS.GM.story_manager.currentStoryScript.story_description == pickpocket_Target.story_name)
                {
                    PS.GM.story_manager.AdvanceStory();
                }
            }
            // Both AI branches record the pick and add the NPC's key to mission_strings_to_set.
            // Sidewalk NPCs are keyed by GameObject name and regular AI by TenantName, the same
            // keys Pickpocket_Object reads through SPrefs to mark a target as already
            // pickpocketed.
            if (pickpocket_Target.sidewalk_AI != null)
            {
                //set as alreadypickpocketed
                pickpocketedItem.Item_Picked(pickpocket_Target.transform.name, pickpocket_Target.is_x10XP, true);
                PS.GM.mission_strings_to_set.Add(pickpocket_Target.transform.name);
            }
            if (pickpocket_Target.normal_AI != null)
            {
                //set as alreadypickpocketed
                pickpocketedItem.Item_Picked(pickpocket_Target.normal_AI.TenantName, pickpocket_Target.is_x10XP, true);
                pickpocket_Target.normal_AI.is_being_pickpocketed = false;
                PS.GM.mission_strings_to_set.Add(pickpocket_Target.normal_AI.TenantName);
            }
            pickpocketedItem.inventory_showcase_object.SetActive(true);
            preview_script.SelectNewObject(pickpocketedItem.inventory_showcase_object, false);

            // Keeps the item preview up until side_anim finishes; Update handles the teardown.
            success_prompt = true;
        } else {
            if (pickpocket_Target.is_tutorial)
            {
                PS.warningSpawner.SpawnMessage("success");
            } else {
                PS.warningSpawner.SpawnWarning("empty_pockets");
            }
        }


        // Tutorial targets are never flagged, so they can be pickpocketed again.
        if (pickpocket_Target.is_tutorial == false)
        {
            pickpocket_Target.already_pickpocketed = true;
        }

        isOn = false;
        main_obj.SetActive(false);
        foley_searching.Stop();
        PS.PMB.moveSpeed = PS.originalWalkSpeed;
        pickpocket_prompt.alpha = 0;
    }

    /// <summary>
    /// Resets positions and bars, then applies a difficulty preset for starting progress, bar width
    /// and bar speed. For example, difficulty 2 starts progress at 0.3 with a 130-wide bar moving
    /// 40 units per second. Values other than 0 to 3 keep whatever fill, sizeX and speed_move the
    /// previous round left.
    /// </summary>
    public void Begin_Pickpocket(int difficulty)
    {
        posX_bar = -80;
        posX = -150;
        // Sound starts silent and fades in only while the arrow is on the bar.
        foley_searching.volume = 0;
        foley_searching.Play();
        fill_bar_anger.fillAmount = 0;
        if (pickpocket_Target.is_tutorial)
        {
            tutorial_object.SetActive(true);
        } else {
            tutorial_object.SetActive(false);
        }
        if (difficulty == 0)
        {
            fill_bar.fillAmount = 0.5f;
            sizeX = 170;
            speed_move = 25;
        }
        if (difficulty == 1)
        {
            fill_bar.fillAmount = 0.4f;
            sizeX = 140;
            speed_move = 30;
        }
        if (difficulty == 2)
        {
            fill_bar.fillAmount = 0.3f;
            sizeX = 130;
            speed_move = 40;
        }
        if (difficulty == 3)
        {
            fill_bar.fillAmount = 0.3f;
            sizeX = 90;
            speed_move = 50;
        }
        delayWork = 0;
        main_obj.SetActive(true);
        isOn = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (success_prompt)
        {
            // Ends the success preview when the animation stops or time is paused. Setting
            // canPickpocket_off to 1 makes the next activation check clear can_pickpocket unless a
            // target nominates itself again.
            if (!side_anim.isPlaying || Time.timeScale <= 0)
            {
                success_prompt = false;
                preview_script.objectProperties.gameObjectToPreview.SetActive(false);
                canPickpocket_off = 1;
                pickpocket_prompt.alpha = 0;
                side_anim.gameObject.SetActive(false);
            }
        }
        //CHECK FOR PICKPOCKET ACTIVATION
        if (can_pickpocket && !isOn && !success_prompt && !PS.droneManager.activated && !PS.is_in_vehicle && PS.skill_manager.Check_If_Skill_Learned_Array(5))
        {
            // Reached only with a nominated target, no round or preview running, the drone
            // inactive, the player on foot and skill 5 learned.
            canPickpocket_off += Time.deltaTime;
            if (Input.GetKeyDown(KeyCode.E))
            {
                // An already robbed target, or any equipped item (currentItem not 0), refuses with
                // a sound and a warning instead of starting a round.
                if (pickpocket_Target.already_pickpocketed)
                {
                    fail_sound.Play();
                    PS.warningSpawner.SpawnWarning("empty_pockets");
                } else {
                    if (PS.currentItem != 0)
                    {
                        fail_sound.Play();
                        PS.warningSpawner.SpawnWarning("unequip_things");
                    } else {
                        Begin_Pickpocket(pickpocket_Target.difficulty);
                    }
                }
            }
            if(canPickpocket_off > 0.1f)
            {
                can_pickpocket = false;
            }
            if (pickpocket_prompt.alpha < 1)
            {
                pickpocket_prompt.alpha += Time.deltaTime * 5;
            }
        } else {
            // The prompt is null-checked here because this branch also runs with no target set.
            if (pickpocket_prompt != null)
            {
                if (pickpocket_prompt.alpha > 0)
                {
                    pickpocket_prompt.alpha -= Time.deltaTime * 6;
                }
            }
        }



        if (isOn)
        {
            delayWork += Time.deltaTime;
            // Walk speed is forced to 2.1 on every frame of a round; Failure and Success restore
            // originalWalkSpeed.
            PS.PMB.moveSpeed = 2.1f;
            if (pickpocket_Target != null)
            {
                // A sidewalk NPC seeing the player counts as being caught, while a regular AI that
                // is surprised or fleeing home only fails the round.
                if (pickpocket_Target.sidewalk_AI != null)
                {
                    if (pickpocket_Target.sidewalk_AI.sees_player)
                    {
                        Failure();
                        pickpocket_Target.Was_Caught();
                    }
                }

                if (pickpocket_Target.normal_AI != null)
                {
                    // Set every frame of the round; Success clears it.
                    pickpocket_Target.normal_AI.is_being_pickpocketed = true;
                    if (pickpocket_Target.normal_AI.surprise_moment || pickpocket_Target.normal_AI.Escape_Home)
                    {
                        Failure();
                    }
                }
            }




            if (is_on_bar)
            {
                tutorialHover.SetActive(false);
                tutorialGood.SetActive(true);
            } else {
                tutorialHover.SetActive(true);
                tutorialGood.SetActive(false);
            }

            float dis_to_player = Vector3.Distance(player.transform.position, pickpocket_Target.transform.position);

            // Zeroing acceleration at either clamp keeps the arrow from pressing into the edge.
            if (posX < -150)
            {
                posX = -150;
                acceleration = 0;
            }

            if (posX > 150)
            {
                posX = 150;
                acceleration = 0;
            }

            // Proximity anger stacks. Under 2 units it adds deltaTime/3 while moving or /6 while
            // still, times anger_speed. Under 1.5 it also adds /1.25 or /1.5, and under 3.5 after
            // the first second, moving adds another 0.1 per second. Example: moving at 1 unit with
            // anger_speed 0.25 gains 0.083 + 0.2 + 0.1 ≈ 0.383 per second, so the bar fills in
            // about 2.6 seconds.
            if (dis_to_player < 2)
            {
                tooClose.SetActive(true);
                if (PS.PMB.isMoving)
                {
                    fill_bar_anger.fillAmount += Time.deltaTime / 3 * pickpocket_Target.anger_speed;
                } else {
                    fill_bar_anger.fillAmount += Time.deltaTime / 6 * pickpocket_Target.anger_speed;
                }
            } else {
                tooClose.SetActive(false);
            }

            // Progress drains at 1/1.75 per second whenever the player's detected NPC is not the
            // target.
            if (PS.detected_NPC_object != pickpocket_Target.gameObject)
            {
                fill_bar.fillAmount -= Time.deltaTime / 1.75f;
            }

            if (dis_to_player < 1.5f)
            {
                if (PS.PMB.isMoving)
                {
                    fill_bar_anger.fillAmount += Time.deltaTime / 1.25f * pickpocket_Target.anger_speed;
                }
                else {
                    fill_bar_anger.fillAmount += Time.deltaTime / 1.5f * pickpocket_Target.anger_speed;
                }
            }

            // Within 3.5 units and after the first second, on-bar time fills 1/8 per second and
            // off-bar time drains 1/15; beyond 3.5 units progress drains 1 per second. Example:
            // difficulty 0 starts at 0.5, so with no other drains it needs 4 seconds on the bar
            // after the delay.
            if (dis_to_player < 3.5f)
            {
                if (delayWork > 1)
                {
                    if (PS.PMB.isMoving)
                    {
                        fill_bar_anger.fillAmount += Time.deltaTime * 0.1f;
                    }
                    if (is_on_bar)
                    {
                        fill_bar.fillAmount += Time.deltaTime / 8;
                        if (foley_searching.volume < 0.6f)
                        {
                            foley_searching.volume += Time.deltaTime;
                        }
                    } else {
                        fill_bar.fillAmount -= Time.deltaTime / 15;
                        if (foley_searching.volume > 0)
                        {
                            foley_searching.volume -= Time.deltaTime;
                        }
                    }
                }
            } else {
                fill_bar.fillAmount -= Time.deltaTime;
            }

            // Outcomes are checked in this order: full anger (caught), empty progress, then full
            // progress.
            if(fill_bar_anger.fillAmount >= 1)
            {
                Failure();
                pickpocket_Target.Was_Caught();
            }
            if(fill_bar.fillAmount <= 0)
            {
                Failure();
            }

            if (fill_bar.fillAmount >= 1)
            {
                Success();
            }

            bar_image.rectTransform.anchoredPosition = new Vector3(posX_bar, 0, 0);
            bar_image.rectTransform.sizeDelta = new Vector2(sizeX, 25);
            // The collider's width tracks the bar image, so the arrow's trigger overlap matches
            // what is drawn.
            bar_collider.size = new Vector3(sizeX, 100, 10);

            // The bar bounces between -80 and 80. Each turn adds 30 to the speed while it is under
            // 120 and trims the width by 5 while it is over 45. Example: speed 25 goes to 55, 85,
            // 115, then 145 and stays, because the check runs before the addition. A round
            // starting at -80 with direction 0 counts as a turn on its first frame.
            if (direction == 0)
            {
                if (posX_bar > -80)
                {
                    posX_bar -= Time.deltaTime * speed_move;
                } else {
                    if(speed_move < 120)
                    {
                        speed_move += 30;
                    }
                    if(sizeX > 45)
                    {
                        sizeX -= 5;
                    }
                    direction = 1;
                }
            } else {
                if (posX_bar < 80)
                {
                    posX_bar += Time.deltaTime * speed_move;
                } else {
                    if (speed_move < 120)
                    {
                        speed_move += 30;
                    }
                    if (sizeX > 45)
                    {
                        sizeX -= 5;
                    }
                    direction = 0;
                }
            }


            // The arrow moves by the smoothed acceleration. Holding use_item ramps it up at 900
            // per second toward +150; releasing drops it at 600 per second toward -150, so the
            // arrow drifts left by default.
            posX += Time.deltaTime * accelerationLerp;

            arrow_image.rectTransform.anchoredPosition = new Vector3(posX, 16.8f, 0);

            if (PS.rewiredPlayer.GetButton("use_item"))
            {
                if (acceleration < 150)
                {
                    acceleration += Time.deltaTime * 900;
                }
            } else {
                if (acceleration > -150)
                {
                    acceleration -= Time.deltaTime * 600;
                }
            }

            // At 60 fps, deltaTime*300 is about 5, and Lerp clamps t to 1, so the smoothed value
            // effectively equals acceleration at normal frame rates.
            accelerationLerp = Mathf.Lerp(accelerationLerp, acceleration, Time.deltaTime * 300);
        }
    }
}
