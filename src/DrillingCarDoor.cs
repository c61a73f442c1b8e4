/*
 * Runs a hold-to-drill action on a locked car door. BeginDrill stores the door and car scripts,
 * switches the player into drill mode, shows the drill camera and resets progress and the drill
 * model's position. Update then fills status at 35 per second while use_item is held, moves the
 * drill forward and keeps its sound and animation going. Reaching 100 ends drilling and calls
 * UnlockDoor on the saved door, while interact quits without unlocking.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DrillingCarDoor : MonoBehaviour
{
    public Animation DrillAnim;
    /// <summary>
    /// Drill model's local position at start-up; each BeginDrill puts the model back here.
    /// </summary>
    private Vector3 drill_position;
    public bool isDrilling = false;
    private Vector3 initialPosition;
    private Vector3 directionOfShake;
    public float status;
    public AudioSource drillSound;
    private PlayerScript PS;
    public GameObject DrillCamObj;
    private LockedCarDoor saveDoorScript;
    private CarController otherCarScript;

    private bool metalClicked;

    private float checkTimer = 0f;

    /// <summary>
    /// Target the drill model eases toward; it moves 0.01 units per second along local negative z
    /// while the button is held.
    /// </summary>
    private Vector3 drill_position2;

    private void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        drill_position = DrillAnim.gameObject.transform.localPosition;
    }

    public void BeginDrill(LockedCarDoor doorScript, CarController otherCar)
    {
        otherCarScript = otherCar;
        PS.DrillEnable();
        DrillCamObj.SetActive(true);
        status = 0f;
        saveDoorScript = doorScript;
        isDrilling = true;
        metalClicked = false;
        DrillAnim.transform.localPosition = drill_position;
        drill_position2 = drill_position;
    }

    public void QuitDrill()
    {
        PS.DrillDisable();
        isDrilling = false;
        DrillCamObj.SetActive(false);
    }

    private void Update()
    {
        if (isDrilling)
        {
            // At 35 per second, 100 takes about 2.9 s of holding, and progress is kept across
            // releases. QuitDrill clears isDrilling, so UnlockDoor runs once per session.
            if(status >= 100)
            {
                QuitDrill();
                saveDoorScript.UnlockDoor();
            }
            if (PS.rewiredPlayer.GetButtonDown("interact"))
            {
                QuitDrill();
            }
            if (PS.rewiredPlayer.GetButton("use_item"))
            {
                status += Time.deltaTime * 35f;
                drill_position2 = drill_position2 - new Vector3(0, 0, Time.deltaTime / 100f);
                // A lerp factor of deltaTime × 2 makes the model trail its moving target instead
                // of jumping to it.
                DrillAnim.transform.localPosition = Vector3.Lerp(DrillAnim.transform.localPosition, drill_position2, Time.deltaTime * 2f);
                if(!drillSound.isPlaying)
                {
                    drillSound.Play();
                }
                if(!DrillAnim.isPlaying)
                {
                    DrillAnim.Play("Drilling");
                }
            }
            else
            {
                if(drillSound.isPlaying)
                {
                    drillSound.Stop();
                }
            }
            if(PS.rewiredPlayer.GetButtonUp("use_item"))
            {
                // Stops the animation on release; the isPlaying check above restarts it on the
                // next held frame.
                DrillAnim.Stop();
            }
        }
    }

}
