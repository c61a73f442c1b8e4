/*
 * Unlocks the named tutorial when the player enters this trigger, or the player's car if
 * detect_car is set. It then removes this component so the trigger fires once.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    bool activated;
    public string tutorial_name;

    public bool detect_car;
    
    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || (detect_car && other.tag == "PlayerCarTrigger"))
        {
            if (!activated)
            {
                // The Tutorial script is reached through the object tagged "Inventory".
                GameObject.FindGameObjectWithTag("Inventory").GetComponent<Inventory>().tutorial_script.Unlock_Tutorial(tutorial_name);
                Destroy(this);
            }
        }
    }
}
