/*
 * This is one guess row in the ATM code minigame. CheckIfActive shows the first
 * manager.max_buttons slots. For the active row it unlocks each slot that is not blocked, plus the
 * accept button; inactive rows are dimmed and locked. Check_Row compares slots with
 * manager.random_numbers by position. Exact hits turn green and go to manager.BlockNumberToGreen;
 * other digits turn yellow if they appear anywhere in the code, red if not. A full match calls
 * Victory; otherwise the last row calls Failure.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Row_Object : MonoBehaviour
{
    public List<Number_Button> row_buttons;
    public ATM_Minigame_Manager manager;
    public Button accept_button;
    public bool active;
    public bool last_row;

    void Start()
    {
        for(int i = 0; i< row_buttons.Count; i++)
        {
            // Slots start at 1, 2, 3 … by position.
            row_buttons[i].current_number = i + 1;
            row_buttons[i].number_txt.text = row_buttons[i].current_number.ToString();
        }
    }

    public void CheckIfActive()
    {
        for (int i=0;i< row_buttons.Count; i++) {
            row_buttons[i].gameObject.SetActive(false);
        }
        // This requires row_buttons to hold at least manager.max_buttons entries.
        for (int i = 0; i < manager.max_buttons; i++)
        {
            row_buttons[i].gameObject.SetActive(true);
        }
        if (active)
        {          
            gameObject.GetComponent<CanvasGroup>().alpha = 1f;
            gameObject.GetComponent<Image>().enabled = true;
            for (int i = 0; i < row_buttons.Count; i++)
            {
                if(row_buttons[i].blocked == false)
                {              
                    row_buttons[i].GetComponent<Button>().interactable = true;
                }
                
            }
          
            accept_button.interactable = true;
        }else
        {          
            gameObject.GetComponent<CanvasGroup>().alpha = 0.8f;
            gameObject.GetComponent<Image>().enabled = false;
            for (int i = 0; i < row_buttons.Count; i++)
            {
                row_buttons[i].GetComponent<Button>().interactable  = false;
            }     
            accept_button.interactable = false;
        }
    }

    public void Check_If_Number_Exists(int row_button)
    {
        bool found_nr = false;
        for (int i = 0; i < manager.random_numbers.Count; i++)
        {
            // Example: with code [3,5,1], a 5 in slot 0 turns yellow and a 7 turns red.
            if (row_buttons[row_button].current_number == manager.random_numbers[i])
            {               
                found_nr = true;
            }
        }

        if (found_nr)
        {
            row_buttons[row_button].number_txt.color = Color.yellow;          
        }else
        {
            row_buttons[row_button].number_txt.color = Color.red;                    
        }
    }

    public void Check_Row()
    {
        int counter = 0;
        // Only the first random_numbers.Count slots are checked, so the row needs at least that
        // many buttons.
        for(int i= 0; i < manager.random_numbers.Count; i++)
        {     
           if(row_buttons[i].current_number == manager.random_numbers[i])
            {
                counter++;
                row_buttons[i].number_txt.color = Color.green;
                manager.BlockNumberToGreen(i, row_buttons[i].current_number);
            }else
            {
                Check_If_Number_Exists(i);
            }          
        }
        
        // The row is locked before the result is reported; this method does not activate the next
        // row.
        active = false;
        CheckIfActive();
        if (counter >= manager.random_numbers.Count)
        {
            manager.Victory(this);
        }else
        {
            if (last_row)
            {
                manager.Failure();
            }
        }   
    }

}
