/*
 * Turns ObjActivate on at start when the tipString pref equals 1.
 */
using UnityEngine;

public class TipIndicator : MonoBehaviour
{
    public string tipString;

    public GameObject ObjActivate;


    void Start()
    {
        
        if (SPrefs.GetInt(tipString) == 1)
        {
            ObjActivate.SetActive(true);

        }
    }
}
