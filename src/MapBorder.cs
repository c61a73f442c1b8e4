/*
 * Opens town selection at once when the player or its map trigger collider enters this trigger,
 * unless the player's drone is active.
 */
using UnityEngine;

public class MapBorder : MonoBehaviour
{
    private PlayerScript PS;

    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "PlayerMapTrigger")
        {
            if (PS.droneManager.activated == false)
            {
                PS.OpenTownSelectionNoDelay();
            }
        }
    }
}
