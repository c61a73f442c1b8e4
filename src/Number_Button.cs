/*
 * This is one digit slot in an ATM code row. Clicked steps the number up (click_type 0) or down
 * (any other value), wraps it within 1 to manager.max_number, and plays a click. BlockButton locks
 * the slot on a confirmed digit shown in green. The manager comes from the parent Row_Object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Number_Button : MonoBehaviour
{
    public Text number_txt;
    public AudioSource click_sound;
    public bool blocked;
    ATM_Minigame_Manager manager;
    public int current_number = 1;

    void Start()
    {     
        number_txt.text = current_number.ToString();
       // The parent object must carry a Row_Object, whose manager supplies max_number.
       manager = transform.parent.GetComponent<Row_Object>().manager;
    }

    public void Clicked(int click_type)
    {
        // Blocked slots and slots in inactive rows are non-interactable, so clicks on them do
        // nothing.
        if (gameObject.GetComponent<Button>().interactable)
        {      
            if (click_type == 0)
            {
                current_number++;
            }
            else
            {
                current_number--;
            }

            // Wrapping with max_number 9: going up from 9 gives 10, which becomes 1; going down
            // from 1 gives 0, which becomes 9.
            if(current_number > manager.max_number)
            {
                current_number = 1;           
            }
            if (current_number <= 0)
            {             
                current_number = manager.max_number;            
            }

            number_txt.text = current_number.ToString();

            click_sound.Play();
        }
    }

    public void BlockButton(int nr)
    {       
            blocked = true;
            gameObject.GetComponent<Button>().interactable = false;
        gameObject.GetComponentInChildren<Text>().color = Color.green;
        current_number = nr;
        number_txt.text = current_number.ToString();
    }
}
