/*
 * Shows each hint whose SPrefs flag equals 1 with localized text, in the slot that has the same
 * index as its key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hint_Holder : MonoBehaviour
{
    public GameObject[] hintObjects;

    void Start()
    {
        
    }

    public void Refresh_Hints(string[] hint_array)
    {
        for(int i = 0; i < hintObjects.Length; i++)
        {
            hintObjects[i].SetActive(false);
        }


        // Slots match keys by index, so a hint that is not shown leaves its slot empty and the
        // list does not close up.
        for (int i2 = 0; i2 < hint_array.Length; i2++)
        {
            if(SPrefs.GetInt(hint_array[i2]) == 1)
            {
                hintObjects[i2].SetActive(true);
                hintObjects[i2].GetComponentInChildren<Text>().text = BridaVo.Manager.GetText(hint_array[i2]);

            }
        }


    }

}
