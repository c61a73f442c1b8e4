/*
 * Lets a key fob clone a car's signal from an NPC. While main_object is active, a 10-unit ray from
 * cam on PS.SpotNPCMask looks for an NPC-tagged AI with an assigned_car. Pressing use_item starts
 * a hijack whose progress must be held on that NPC until it reaches 5; ClonedSignal then keeps the
 * car for 180 seconds. The signal countdown runs even while the fob is put away. The green light
 * blinks while a car is held, the red one otherwise.
 */
using HighlightPlus;
using UnityEngine;
using UnityEngine.UI;

public class Keyfob : MonoBehaviour
{
    public GameObject main_object;
    public GameObject green_light;
    public GameObject red_light;
    public Material green_mat;
    public Material red_mat;
    public bool catched_car;
    [HideInInspector]
    public CarController car_script;
    float blink_timer;
    public Transform cam;
    public PlayerScript PS;
    public float hit_NPC_timer;
    public CanvasGroup hijack_button_prompt;
    public CanvasGroup hijack_prompt;
    public Image hijack_bar;
    GameObject NPC_object;
    public GameObject signal_timer_object;
    public Text signalTimerTxt;
    /// <summary>
    /// Seconds left on the cloned signal; the car is released at 0.
    /// </summary>
    float signalRemaining;
    public AudioSource unlock_car_door;
    public AudioSource signal_sound;
    bool hijacking;
    void Start()
    {
        
    }

    /// <summary>
    /// Called on hijack success. Setting blink_timer to 0.5 makes the next Update switch the lights
    /// at once to the green blink.
    /// </summary>
    public void ClonedSignal(CarController carscript)
    {
        signalRemaining = 180;
        car_script = carscript;
        catched_car = true;
        blink_timer = 0.5f;
        signal_timer_object.SetActive(true);
        signal_sound.Play();
    }

    public void SignalGone()
    {
        signal_timer_object.SetActive(false);
        catched_car = false;
        car_script = null;
        blink_timer = 0.5f;
    }

    void Update()
    {
        // Counts down from 180 s; on expiry it clears the same state SignalGone clears.
        if (signal_timer_object.activeInHierarchy && catched_car)
        {
            signalRemaining -= Time.deltaTime;
            signalTimerTxt.text = BridaVo.Manager.GetText("car_signal")+": " + Mathf.RoundToInt(signalRemaining).ToString()+"s";
            if(signalRemaining <= 0f)
            {
                signal_timer_object.SetActive(false);
                catched_car = false;
                car_script = null;
                blink_timer = 0.5f;
            }
        }
        // With the fob put away, both prompts fade at 5 alpha per second (0.2 s), any hijack in
        // progress is dropped, and the rest of Update is skipped.
        if (!main_object.activeInHierarchy)
        {
            if (hijack_button_prompt.alpha > 0f)
            {
                hijack_button_prompt.alpha -= Time.deltaTime * 5f;
            }
            if (hijack_prompt.alpha > 0f)
            {
                hijack_prompt.alpha -= Time.deltaTime * 5f;
            }
            hit_NPC_timer = 0;
            hijacking = false;
            return;
        }

        blink_timer += Time.deltaTime;
        RaycastHit hit;
        // Paused frames count as a miss.
        if (Physics.Raycast(cam.transform.position, cam.transform.TransformDirection(Vector3.forward), out hit, 10f, PS.SpotNPCMask) && Time.timeScale > 0f)
        {
            if (hit.transform.tag == "NPC" && hit.transform.GetComponent<AI>().assigned_car != null)
            {
                if (!hijacking)
                {
                    if (hijack_button_prompt.alpha < 1f)
                    {
                        hijack_button_prompt.alpha += Time.deltaTime * 5f;
                    }
                }
                else
                {
                    if (hijack_button_prompt.alpha > 0f)
                    {
                        hijack_button_prompt.alpha -= Time.deltaTime * 5f;
                    }
                }
                if (PS.rewiredPlayer.GetButtonDown("use_item") && !hijacking)
                {
                    // A hijack starts at 1 of 5; gaining 2 per second while held on the NPC, it
                    // completes after 2 s.
                    hit_NPC_timer = 1f;
                    NPC_object = hit.transform.gameObject;
                    hijacking = true;
                }
            }
            else
            {
                if (hijack_button_prompt.alpha > 0f)
                {
                    hijack_button_prompt.alpha -= Time.deltaTime * 5f;
                }
            }
        }
        else
        {
            if (hijack_button_prompt.alpha > 0f)
            {
                hijack_button_prompt.alpha -= Time.deltaTime * 5f;
            }
            // With no hit at all the timer loses 1 per second here and another 1 per second below,
            // so a miss drains 2 per second, while hitting something else drains 1.
            if (hijacking)
            {
                hit_NPC_timer -= Time.deltaTime;
            }
        }
        if (hijacking)
        {
            // The bar shows hit_NPC_timer as a fraction of 5.
            hijack_bar.fillAmount = hit_NPC_timer / 5f;
            if (hijack_prompt.alpha < 1f)
            {
                hijack_prompt.alpha += Time.deltaTime * 5f;
            }
            // Dropping to 0 or below cancels the hijack.
            if (hit_NPC_timer <= 0)
            {
                hijacking = false;
            }
            // When the ray missed, hit.transform is null, so progress grows only while the same
            // NPC is hit.
            if (hit.transform != null && hit.transform.gameObject == NPC_object)
            {
                hit_NPC_timer += Time.deltaTime*2;
                if (hit_NPC_timer >= 5)
                {
                    hit_NPC_timer = 0;
                    hijacking = false;
                    ClonedSignal(NPC_object.GetComponent<AI>().assigned_car);
                    PS.warningSpawner.SpawnMessage("car_signal_hijacked");
                }
            }
            else
            {
                hit_NPC_timer -= Time.deltaTime;
            }
        }
        else
        {
            if (hijack_prompt.alpha > 0f)
            {
                hijack_prompt.alpha -= Time.deltaTime * 5f;
            }
        }
        // Every 0.5 s one light toggles: green while a car signal is held, red otherwise, with the
        // other light and its emission forced off.
        if (blink_timer > 0.5f)
        {
            blink_timer = 0f;
            if (catched_car)
            {
                red_light.SetActive(false);
                red_mat.SetColor("_EmissionColor", Color.black);
                if (green_light.activeInHierarchy)
                {
                    green_light.SetActive(false);
                    green_mat.SetColor("_EmissionColor", Color.black);
                }
                else
                {
                    green_mat.SetColor("_EmissionColor", Color.green);
                    green_light.SetActive(true);
                }
            }
            else
            {
                green_light.SetActive(false);
                green_mat.SetColor("_EmissionColor", Color.black);
                if (red_light.activeInHierarchy)
                {
                    red_mat.SetColor("_EmissionColor", Color.black);
                    red_light.SetActive(false);
                }
                else
                {
                    red_mat.SetColor("_EmissionColor", Color.red);
                    red_light.SetActive(true);
                }
            }
        }
    }
}
