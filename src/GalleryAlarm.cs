/*
 * Raises a one-time alarm: the first TriggerAlarm call notifies the player's PlayerScript, plays
 * the attached audio and starts a chase on each guard; later calls do nothing.
 */
using UnityEngine;

public class GalleryAlarm : MonoBehaviour
{
    public GameObject[] guards;
    public bool triggered;

    void Start()
    {
        // Guards are gathered once, so objects tagged Guard after Start aren't alerted; each needs
        // a GuardAI.
        guards = GameObject.FindGameObjectsWithTag("Guard");
    }

    public void TriggerAlarm()
    {
        if(!triggered)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().GalleryDetected();
            gameObject.GetComponent<AudioSource>().Play();
            triggered = true;
            foreach(GameObject g in guards)
            {
                g.GetComponent<GuardAI>().StartChase();
            }
        }
    }
}
