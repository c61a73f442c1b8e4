/*
 * Shows every object in Areas while a Player- or Car-tagged collider is inside this trigger and
 * hides them otherwise, starting with all of them hidden.
 */
using UnityEngine;

public class ActivateArea : MonoBehaviour
{
    public GameObject[] Areas;
    // Start is called before the first frame update
    void Start()
    {
        foreach(GameObject d in Areas)
        {
            d.SetActive(false);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.tag=="Player" || other.tag=="Car")
        {
            foreach (GameObject d in Areas)
            {
                d.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Any one Player or Car collider leaving hides every area, even if another tagged collider is
    /// still inside the trigger.
    /// </summary>
    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Car")
        {
            foreach (GameObject d in Areas)
            {
                d.SetActive(false);
            }
        }
    }
}
