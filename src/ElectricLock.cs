/*
 * DisableLock retags this object as Untagged and each listed door as Door, then clears locked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ElectricLock : MonoBehaviour
{
    public bool locked = true;
    public Door[] doorsToUnlock;

    void Start()
    {
        
    }

    public void DisableLock()
    {
        transform.tag = "Untagged";
        foreach(Door d in doorsToUnlock)
        {
            d.transform.tag = "Door";
        }
        locked = false;
    }
}
