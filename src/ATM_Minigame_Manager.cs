/*
 * Runs one ATM code-cracking minigame for the ATM_Object it was spawned for. After a short setup
 * it copies that ATM's time limit and digit settings, draws distinct random numbers, and turns
 * rows on one at a time as the player accepts them. Update counts the alarm down and calls Failure
 * at zero, which shows the alarm and starts a police chase; Victory shows the unlock image and
 * spawns the ATM's money. canQuit gates both the countdown and the quit key, and it is false
 * during setup and during the 1.5-second end screens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ATM_Minigame_Manager : MonoBehaviour
{
    public int max_buttons = 5;
    public int max_number = 9;

    public List<int> random_numbers;
    int generated_already;

    public int current_row;
    public List<Row_Object> all_rows;

    public AudioSource button_sound;

    public float alarm_time;

    public GameObject unlock_image;
    public GameObject alarm_image;
    public Text alarm_txt;


    bool canQuit = true;

    public ATM_Object assigned_ATM;

    public GameObject main_activate;

    PlayerScript PS;

    // Start is called before the first frame update
    void Start()
    {
        canQuit = false;
        PS = FindObjectOfType<PlayerScript>();
        StartCoroutine(ActivateAll());
    }

    /// <summary>
    /// Blocks clicks on the main canvas while the minigame is up and waits a quarter second. It
    /// then copies the limits from assigned_ATM before Generate, so the draw uses that ATM's
    /// max_buttons and max_number. Row 0 is made active and every row is refreshed to match its
    /// flag.
    /// </summary>
    public IEnumerator ActivateAll ()
    {
        PS.MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        yield return new WaitForSeconds(0.25f);
        alarm_time = assigned_ATM.max_time;
        max_buttons = assigned_ATM.max_buttons;
        max_number = assigned_ATM.max_number;
        main_activate.SetActive(true);
        Generate();
        canQuit = true;
        all_rows[0].active = true;
        for (int x = 0; x < all_rows.Count; x++)
        {
            all_rows[x].CheckIfActive();
        }
    }


    public void Failure()
    {
        PS.MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        StartCoroutine(Failure_Off());
    }

    public IEnumerator Failure_Off()
    {
        // Clearing canQuit first stops Update from calling Failure again on later frames while the
        // alarm time stays at or below zero.
        canQuit = false;
        alarm_image.SetActive(true);
        for (int x = 0; x < all_rows.Count; x++)
        {
            all_rows[x].active = false;
            all_rows[x].CheckIfActive();
        }
            yield return new WaitForSeconds(1.5f);
        // Destroy takes effect at the end of the frame, so the player calls below still run.
        Destroy(this.gameObject);
        PS.LockpickDisable();
        PS.PoliceManager.Update_Last_Location();
        PS.StartPoliceChase(2,null);
        
    }

    public void Victory (Row_Object rowObj)
    {
        StartCoroutine(Victory_Off());
        PS.MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        for (int x = 0; x < all_rows.Count; x++)
        {
            all_rows[x].gameObject.SetActive(false);
        }

        rowObj.gameObject.SetActive(true);

        assigned_ATM.SpawnMoney();
    }

    public IEnumerator Victory_Off()
    {
        canQuit = false;
        unlock_image.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().LockpickDisable();
        Destroy(this.gameObject);
    }
    public void Accept ()
    {
        // Checks the current row, then advances only while the index is below 4, so row 4 is the
        // last one a press moves to.
        all_rows[current_row].Check_Row();
        button_sound.Play();
        if(current_row < 4)
        {
            current_row++;
            all_rows[current_row].active = true;
            all_rows[current_row].CheckIfActive();
        }
    }

    public void BlockNumberToGreen (int number, int nr2)
    {
        // Marks the given button in the row after the current one; on the last row there is no
        // next row and nothing happens.
        if(current_row+1 < all_rows.Count)
        {
            all_rows[current_row + 1].row_buttons[number].BlockButton(nr2);
        }
    }

    public void Generate ()
    {
        StartCoroutine(Generate_Random_Numbers());
    }
    /// <summary>
    /// Each pass waits 0.01 seconds and draws one value; Random.Range with ints excludes the upper
    /// bound, so max_number 9 gives 1 to 8. A repeat is discarded and redrawn, otherwise it is kept
    /// and counted. The chain stops when generated_already reaches max_buttons, e.g. five distinct
    /// numbers for max_buttons 5.
    /// </summary>
    public IEnumerator Generate_Random_Numbers ()
    {
        yield return new WaitForSeconds(0.01f);
        if (generated_already < max_buttons)
        {
            int number = Random.Range(1, max_number);
            if(random_numbers.Count > 0)
            {
                int nr2 = 0;
                for (int x = 0; x < random_numbers.Count; x++)
                {
                    if (number == random_numbers[x])
                    {
                        nr2++;
                    }
                }


                if (nr2 > 0)
                {
                    Generate();
                }
                else
                {
                    generated_already++;
                    random_numbers.Add(number);
                    Generate();
                }
            } else
            {
                generated_already++;
                random_numbers.Add(number);
                Generate();
            }
       
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (canQuit == true)
        {
            alarm_time -= Time.deltaTime;
            // Above 10 seconds the count is shown plainly; from 10 down it is wrapped in a red
            // rich-text tag and rounded to whole seconds.
            if (alarm_time > 10)
            {
                alarm_txt.text = "Alarm in: " + Mathf.RoundToInt(alarm_time).ToString() + "s";
            }
            else
            {
                alarm_txt.text = "Alarm in: <color=red>" + Mathf.RoundToInt(alarm_time).ToString() + "s</color>";
            }

        } else
        {
            alarm_txt.text = "";
        }
        if(alarm_time <= 0 && canQuit == true)
        {
            Failure();
        }
        // Interact or Escape closes the minigame with no penalty, but only while canQuit is true.
        if (PS.rewiredPlayer.GetButtonDown("interact") || Input.GetKeyDown(KeyCode.Escape)) {
            if (canQuit == true)
            {
                PS.MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
                PS.LockpickDisable();
                Destroy(this.gameObject);
            }
        }
    }
}
