/*
 * On start, shows every listed object when the saved Story value is at least activateInt and hides
 * them otherwise; for example, activateInt 3 with Story 2 hides them all.
 */
using UnityEngine;

public class ActivateObjectStory : MonoBehaviour
{
    public int activateInt;
    public GameObject[] objectss;
    void Start()
    {
        if(SPrefs.GetInt("Story")>=activateInt)
        {
            foreach(GameObject d in objectss)
            {
                d.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject d in objectss)
            {
                d.SetActive(false);
            }
        }
    }
}
