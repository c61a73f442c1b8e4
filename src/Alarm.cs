/*
 * Fires an alarm once. It plays the alarm sound, starts a police chase through the player script
 * when triggerPolice is set, and makes each linked AI drop peace_amount to zero and react through
 * HeardSound.
 */
using UnityEngine;

public class Alarm : MonoBehaviour
{
    public AI[] AIs;
    public bool triggerPolice;
    bool triggered;
    public AudioSource alarmSound;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void TriggerAlarm()
    {
        // triggered is never cleared in this class, so only the first call has any effect.
        if (triggered == false)
        {
            triggered = true;
            alarmSound.Play();
            if(triggerPolice)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().StartPoliceChase(1,null);
            }
            if(AIs.Length>0)
            {
                foreach(AI d in AIs)
                {
                    d.peace_amount = 0;
                    d.HeardSound();
                }
            }
        }
    }
}
