/*
 * Runs a voltage puzzle that unlocks a car. BeginMinigame opens the panel, locks the player and
 * picks a random Random_Voltage. The player then assigns each left button, in order, one
 * right-side connection whose index multiplies that button's number by 1, 2 or 3. After the third
 * choice the sum is compared with the required voltage. A match closes the panel after a short
 * delay and unlocks the car; a miss shows the fail panel and resets, and every second miss picks a
 * new puzzle. Right click undoes the last choice, and the interact button quits.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Voltage_Minigame : MonoBehaviour
{
    PlayerScript PS;
    public GameObject activate_obj;
    public List<Voltage_Button> left_buttons_list;
    public int currentButton;
    public int currentVoltage;
    public int requiredVoltage;
    public int[] selectedConnections;

    public TMP_Text voltageTxt;
    public TMP_Text reqVoltageTxt;
    public GameObject failObject;
    public GameObject wonObject;

    public Right_Button[] right_buttons;
    public AudioSource clickButton;

    int failedTimes;

    public List<Random_Voltage> random_games;

    float normalSpacing = 58.6f;
    float spacingOne = 85.51f;

    SteeringWheel carWheelScript;

    bool canQuit = true;
    // Start is called before the first frame update
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    public void BeginMinigame(SteeringWheel wheel_script)
    {
        // Guards against restarting while the panel is already open.
        if (activate_obj.activeInHierarchy)
        {
            return;
        }
        activate_obj.SetActive(true);
        carWheelScript = wheel_script;
        PS.Lock_Player_Minigame(0);
        RandomizeAll();
        ResetAll();
        CalculateVoltage();
    }

    public void RandomizeAll()
    {
        // The int overload excludes the upper bound, so any puzzle index can be picked.
        int rand = UnityEngine.Random.Range(0, random_games.Count);
        Debug.Log("RAND: " + rand);
        // Shuffles the values in place by swapping each slot with a random later one. The new
        // order stays in the stored list for the next time this puzzle is drawn.
        for (int i = 0; i < random_games[rand].Nrs.Count; i++)
        {
            int tempPos = random_games[rand].Nrs[i];
            int randomPos = UnityEngine.Random.Range(i, random_games[rand].Nrs.Count);
            random_games[rand].Nrs[i] = random_games[rand].Nrs[randomPos];
            random_games[rand].Nrs[randomPos] = tempPos;
        }

        // Each left button takes the value at its own index, so the puzzle needs at least as many
        // values as there are buttons.
        for (int i = 0; i < left_buttons_list.Count; i++)
        {
            left_buttons_list[i].SetButtonNumber(random_games[rand].Nrs[i]);
        }

        // Pads single digits, so 7 shows as "07".
        if (random_games[rand].theVoltage < 10)
        {
            reqVoltageTxt.text = "0" + random_games[rand].theVoltage;
        }
        else
        {
            reqVoltageTxt.text = random_games[rand].theVoltage.ToString();
        }

        // Values 10 through 19 get spacingOne instead of the normal spacing.
        if (random_games[rand].theVoltage >= 10 && random_games[rand].theVoltage <= 19)
        {
            reqVoltageTxt.characterSpacing = spacingOne;
        }
        else
        {
            reqVoltageTxt.characterSpacing = normalSpacing;
        }


        requiredVoltage = random_games[rand].theVoltage;
    }

    public void MinigameWon()
    {
        wonObject.SetActive(true);
        StartCoroutine(WonClose());
    }
    // Update is called once per frame
    void Update()
    {
        if (activate_obj.activeInHierarchy)
        {
            if (PS.rewiredPlayer.GetButtonDown("interact"))
            {
                // canQuit is false during WonClose's delay, which blocks quitting while the win is
                // shown.
                if (canQuit)
                {
                    PS.InteractDelayed();
                    CloseMinigame();
                }
            }

            if (Input.GetMouseButtonDown(1)) //Right click
            {
                // currentButton is the button awaiting a choice. Undo clears the previous button's
                // pick, frees its right button, stores -1, and moves the highlight back. Example:
                // after two picks, currentButton goes from 2 back to 1.
                if(currentButton > 0)
                {
                    if (canQuit)
                    {
                        left_buttons_list[currentButton - 1].ConnectionPicked = false;
                        left_buttons_list[currentButton - 1].ConnectionsOff();
                        left_buttons_list[currentButton].ConnectionsOff();
                        left_buttons_list[currentButton].selectedImg.enabled = false;
                        left_buttons_list[currentButton - 1].selectedImg.enabled = true;
                        int connection = selectedConnections[currentButton - 1];
                        right_buttons[connection].wasPicked = false;
                        selectedConnections[currentButton - 1] = -1;
                        currentButton--;
                        clickButton.Play();
                        CalculateVoltage();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps the won panel up for 0.75 seconds with quitting blocked, then closes the panel and
    /// unlocks the car.
    /// </summary>
    public IEnumerator WonClose()
    {
        canQuit = false;
        yield return new WaitForSeconds(0.75f);
        CloseMinigame();
        carWheelScript.Unlock_And_Run_Car_PDA();
    }

    public void CloseMinigame()
    {
        // Restores canQuit so the next session can be quit again.
        canQuit = true;
        activate_obj.SetActive(false);
        wonObject.SetActive(false);
        failObject.SetActive(false);
        ResetAll();
        PS.PDA_Car_Disable();
    }

    public void CloseFailWindow()
    {
        failObject.SetActive(false);
        ResetAll();
    }
    /// <summary>
    /// Commits connectionNr for the current button and clears all highlights before advancing.
    /// ConnectionPicked keeps the line shown when the hover exits.
    /// </summary>
    public void SetButton(int connectionNr)
    {
        left_buttons_list[currentButton].ConnectionPicked = true;
        left_buttons_list[currentButton].SelectionActivate(connectionNr);
        clickButton.Play();
        selectedConnections[currentButton] = connectionNr;
        for (int i = 0; i < left_buttons_list.Count; i++)
        {
            left_buttons_list[i].selectedImg.enabled = false;
        }
        currentButton++;
        // The third pick, with currentButton reaching 3, triggers evaluation.
        if (currentButton > 2)
        {
            CalculateVoltage();
            if (currentVoltage != requiredVoltage)
            {
                failObject.SetActive(true);
                failedTimes++;
                // Every second miss draws a new puzzle, and the counter starts over.
                if(failedTimes >= 2)
                {
                    RandomizeAll();
                    failedTimes = 0;
                }
                ResetAll();
            } else {
                MinigameWon();
            }
        } else {
            // Refreshes the running total and highlights the next button to fill.
            CalculateVoltage();
            left_buttons_list[currentButton].selectedImg.enabled = true;
        }
    }

    /// <summary>
    /// right_buttons is indexed by the left button count, so it needs at least as many entries.
    /// selectedConnections is left as is, but CalculateVoltage skips buttons without
    /// ConnectionPicked, so stale entries do not count.
    /// </summary>
    public void ResetAll()
    {
        currentButton = 0;
        for (int i = 0; i < left_buttons_list.Count; i++)
        {
            left_buttons_list[i].selectedImg.enabled = false;
            left_buttons_list[i].ConnectionPicked = false;
            left_buttons_list[i].ConnectionsOff();
            right_buttons[i].wasPicked = false;
        }
        left_buttons_list[0].selectedImg.enabled = true;
        CalculateVoltage();
    }

    /// <summary>
    /// Example: numbers 4, 2 and 5 with connections 2, 0 and 1 give 4×3 + 2×1 + 5×2 = 24.
    /// </summary>
    public void CalculateVoltage()
    {
        currentVoltage = 0;
        for (int i = 0; i < left_buttons_list.Count; i++)
        {
            if (left_buttons_list[i].ConnectionPicked)
            {
                if(selectedConnections[i] == 0)
                {
                    currentVoltage += left_buttons_list[i].number;
                }
                if (selectedConnections[i] == 1)
                {
                    currentVoltage += left_buttons_list[i].number * 2;
                }
                if (selectedConnections[i] == 2)
                {
                    currentVoltage += left_buttons_list[i].number * 3;
                }
            }
        }
        if (currentVoltage >= 10 && currentVoltage <= 19)
        {
            voltageTxt.characterSpacing = spacingOne;
        }
        else
        {
            voltageTxt.characterSpacing = normalSpacing;
        }
        if(currentVoltage < 10)
        {
            voltageTxt.text = "0" + currentVoltage;
        } else {
            voltageTxt.text = currentVoltage.ToString();
        }
    }

    /// <summary>
    /// Hover handlers from Right_Button act only on the button currently awaiting a choice.
    /// </summary>
    public void ConnectionsOff()
    {
        left_buttons_list[currentButton].ConnectionsOff();
    }

    public void ConnectionSelected(int selectionNr)
    {
        left_buttons_list[currentButton].SelectionActivate(selectionNr);
    }
}
