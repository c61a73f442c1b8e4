/*
 * Runs a three-step click minigame for disarming a car alarm. Each correct click ticks a
 * checkmark, speeds up the arrow animation and narrows the target image, and the third success
 * disarms the alarm. A failure resets progress and sets the alarm off. Both outcomes call
 * PS.CarAlarmDisable, and so does pressing E while the player is lockpicking.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class CarAlarmMinigame : MonoBehaviour
{
    public Image clickOnImg;
    public Image[] checkmarks;
    public int currentCheck;
    public Animation arrowAnim;
    PlayerScript PS;
    public CarController car_controller;
    public AudioSource clickSound;

    // Start is called before the first frame update
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    private void OnEnable()
    {
        // Re-enabling the object resets progress, so each opening starts with no checks, arrow
        // speed 1 and a full-width target.
        StartNew();
    }

    public void StartNew()
    {
        currentCheck = 0;
        arrowAnim["Arrow_Move"].speed = 1;
        foreach (Image image in checkmarks)
        {
            image.enabled = false;
        }
        clickOnImg.transform.localScale = new Vector3(1,1,1);
    }

    public void Failure()
    {
        StartNew();
        TriggerAlarm();
    }

    public void GreatSuccess()
    {
        car_controller.DisableAlarm();
        PS.CarAlarmDisable();
    }

    public void TriggerAlarm()
    {
        car_controller.TriggerAlarm();
        PS.CarAlarmDisable();
    }

    public void ClickedRight()
    {
        clickSound.Play();
        // Each hit makes the arrow 0.2 faster, so its speed goes 1, 1.2, 1.4 and 1.6 over three
        // hits.
        arrowAnim["Arrow_Move"].speed += 0.2f;
        // currentCheck indexes checkmarks and wraps to 0 after the third hit, so the array needs
        // at least three entries.
        checkmarks[currentCheck].enabled = true;
        // The target's x scale shrinks 0.3 per hit, going 1, 0.7, 0.4 and 0.1; only StartNew
        // restores it.
        clickOnImg.transform.localScale -= new Vector3(0.3f, 0, 0);
        currentCheck++;

        if (currentCheck >= 3)
        {
            currentCheck = 0;
            GreatSuccess();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (PS.isLockpicking)
            {
                PS.CarAlarmDisable();
            }
        }
    }
}
