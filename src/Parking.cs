/*
 * Tracks whether the player's car is inside this lot's trigger and, while it is, fades a pass time
 * prompt in or out depending on the car's state and lets Space open or close the PassTime screen.
 * Entering the lot shows the prompt at zero alpha, and leaving hides it again. Start must find
 * PlayerScript, PassTime and the prompt object before any trigger or Update uses them.
 */
using UnityEngine;

//Shows the pass time prompt while the player's car is parked here and opens the pass time UI
public class Parking : MonoBehaviour
{
    public bool isInLot;
    private PlayerScript PS;
    private CanvasGroup restobj;
    public Transform cam_pos;
    private PassTime pass_time_script;
    void Start() {
        PS = FindObjectOfType<PlayerScript>();
        pass_time_script = FindObjectOfType<PassTime>();
        restobj = GameObject.Find("PASS TIME PROMPT").GetComponent<CanvasGroup>();
    }

    public void Activate() {
        // The same call toggles the screen. If it is closed, the running engine is switched off,
        // the screen opens at cam_pos, PCB is disabled and the cursor is unlocked; otherwise
        // QuitIt closes it.
        if (pass_time_script.main_object.activeInHierarchy == false) {
            if (PS.current_vehicle.engine_running) {
                PS.current_vehicle.EngineOffPassTime();
            }

            pass_time_script.Begin(cam_pos);
            PS.PCB.enabled = false;
            PS.cursorLock = false;
        } else {
            pass_time_script.QuitIt();
        }
    }
    void Update() {
        if (isInLot) {
            // The prompt shows only for the player's own car when it is nearly stopped (speed
            // under 1), the game is not paused, and no close-up, radial menu, police chase or open
            // pass time screen is active.
            if (PS.current_vehicle != null && PS.current_vehicle.is_player_car && Time.timeScale > 0 && !PS.closeUp && pass_time_script.main_object.activeInHierarchy == false && !PS.radial_menu.RadialMenuActive && !PS.isPoliceChase && PS.current_vehicle.car_velocity < 1) {
                // Alpha grows by 5 per second, so the prompt fades in over about 0.2 seconds.
                if (restobj.alpha < 1) { restobj.alpha += Time.deltaTime * 5; }

                if (Input.GetKeyDown(KeyCode.Space)) {
                    Activate();
                }
            } else {
                if (restobj.alpha > 0) { restobj.alpha -= Time.deltaTime * 5; }
            }
        }

    }
    void OnTriggerEnter(Collider other) {
        if (other.tag == "PlayerCarTrigger") {
            restobj.alpha = 0;
            restobj.gameObject.SetActive(true);
            isInLot = true;
        }
    }
    void OnTriggerExit(Collider other) {
        if (other.tag == "PlayerCarTrigger") {
            isInLot = false;
            restobj.gameObject.SetActive(false);
        }
    }
}
