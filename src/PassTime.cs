/*
 * Runs a screen where the player picks a target hour with Pluss and Minuss, then PassStart sets
 * passingTime so Update speeds up the clock (timeScale 1.4, sky increment 0.04) until the game
 * manager's current hour equals the chosen one, then restores normal speed. Begin switches
 * rendering to a separate camera placed at a given transform and shows the screen. QuitIt undoes
 * that, either taking the player out of the car or, when the bed's lay1 flag is set, calling
 * bed.Stand. StopIt ends passing early with the same restore plus a click. OnEnable must have run
 * before Begin, because it sets mainCamera and actualTimeParent.
 */
using UnityEngine;
using UnityEngine.UI;

//Pass time UI: pick an hour and fast-forward the day until it is reached
public class PassTime : MonoBehaviour
{
    public GameObject main_object;
    public AudioSource ButtonClick;
    public Text currentTime;
    public Text actualTimeTxt;
    public GameObject actualTimeParent;
    public int currentHr;
    bool passingTime;
    public Button PassBut;
    public Button StopBut;
    public Button CloseBut;
    public CameraFilterPack_Distortion_Wave_Horizontal wave;
    public CameraFilterPack_Drawing_Manga_Flash flash;
    public PlayerScript PS;
    public Bed bed;
    public GameObject cam_object;
    Camera mainCamera;

    public void OnEnable() {
        PS = FindObjectOfType<PlayerScript>();
        mainCamera = PS.MainCam;
        currentHr = PS.GM.currentHour;
        currentTime.text = currentHr.ToString() + ":00";
        actualTimeParent = actualTimeTxt.transform.parent.gameObject;
    }
    public void PassStart() {
        main_object.GetComponent<AudioSource>().Play();
        passingTime = true;
    }

    public void Begin(Transform camPos) {
        mainCamera.enabled = false;
        cam_object.transform.position = camPos.transform.position;
        cam_object.transform.rotation = camPos.transform.rotation;
        cam_object.SetActive(true);
        currentHr = PS.GM.currentHour;
        currentTime.text = currentHr.ToString() + ":00";
        PS.deactivate_interior_PP = true;
        main_object.SetActive(true);
        PS.MainCanvas.GetComponent<CanvasGroup>().alpha = 0;
    }
    public void QuitIt() {
        mainCamera.enabled = true;
        cam_object.SetActive(false);
        // When lay1 is false, the screen was opened from a car, so the player is put out of the
        // vehicle and normal control and HUD come back; otherwise the bed handles standing up.
        if (bed.lay1 == false) {
            main_object.SetActive(false);
            PS.MainCanvas.GetComponent<CanvasGroup>().alpha = 1;
            PS.PCB.enabled = true;
            PS.current_vehicle.character_sleeping_Object.SetActive(false);
            PS.current_vehicle.ExitCarImmidiately();
            PS.cursorLock = true;
        } else {
            main_object.SetActive(false);
            bed.Stand();
        }
        PS.deactivate_interior_PP = false;
    }
    public void StopIt() {
        Time.timeScale = 1f;
        main_object.gameObject.GetComponent<AudioSource>().Stop();
        ButtonClick.Play();
        passingTime = false;
        PassBut.gameObject.SetActive(true);
        StopBut.gameObject.SetActive(false);
        CloseBut.gameObject.SetActive(true);
        currentHr = PS.GM.currentHour;
        // These are the same normal values that Update restores when the target hour is reached.
        PS.GM.sky_module.automaticIncrementSpeed = 0.0004f;
        currentTime.text = currentHr.ToString() + ":00";
        wave.enabled = false;
        flash.enabled = false;
    }
    void Update() {
        if (passingTime == true) {
            actualTimeParent.SetActive(false);
            // While the clock's hour differs from the chosen one, fast mode and its wave and flash
            // effects are reapplied every frame, and the label shows the live time.
            if (PS.GM.currentHour != currentHr) {
                Time.timeScale = 1.4f;
                PS.GM.sky_module.automaticIncrementSpeed = 0.04f;
                PassBut.gameObject.SetActive(false);
                StopBut.gameObject.SetActive(true);
                CloseBut.gameObject.SetActive(false);
                wave.enabled = true;
                flash.enabled = true;
                currentTime.text = PS.GM.timeOfDayReal;
            } else {
                Time.timeScale = 1f;
                main_object.GetComponent<AudioSource>().Stop();
                passingTime = false;
                PS.GM.sky_module.automaticIncrementSpeed = 0.0004f;
                PassBut.gameObject.SetActive(true);
                StopBut.gameObject.SetActive(false);
                CloseBut.gameObject.SetActive(true);
                wave.enabled = false;
                flash.enabled = false;
                currentTime.text = PS.GM.timeOfDayReal;
            }

        } else {
            // When idle, the big label shows the chosen hour and the smaller one shows the real
            // clock.
            currentTime.text = currentHr.ToString() + ":00";
            actualTimeParent.SetActive(true);
            actualTimeTxt.text = PS.GM.timeOfDayReal;
        }
    }

    public void Pluss() {
        if (passingTime == false) {
            currentHr += 1;
            ButtonClick.Play();
            // Wraps past midnight: from 23, adding one gives 24, which becomes 0.
            if (currentHr > 23) {
                currentHr = 0;
            }
            if (currentHr < 0) {
                currentHr = 23;
            }
            currentTime.text = currentHr.ToString() + ":00";
        }
    }
    public void Minuss() {
        if (passingTime == false) {
            currentHr -= 1;
            ButtonClick.Play();
            if (currentHr > 23) {
                currentHr = 0;
            }
            // Wraps backwards: from 0, subtracting one gives -1, which becomes 23.
            if (currentHr < 0) {
                currentHr = 23;
            }
            currentTime.text = currentHr.ToString() + ":00";
        }
    }
}
