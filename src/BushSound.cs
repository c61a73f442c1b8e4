/*
 * Plays a random rustle clip when the player enters the bush trigger. Walking without running
 * plays it at the original volume divided by 1.5 (for example, 0.6 becomes 0.4); standing or
 * running uses the full original volume.
 */
using UnityEngine;

public class BushSound : MonoBehaviour
{
    public AudioClip[] sounds;
    PlayerMotorBehavior PMB;
    float originalVol;

    void Start()
    {
        PMB = FindObjectOfType<PlayerMotorBehavior>();
        originalVol = this.gameObject.GetComponent<AudioSource>().volume;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if(PMB.isMoving && PMB.isRunning==false)
            {
                this.gameObject.GetComponent<AudioSource>().volume = originalVol/1.5f;
                this.gameObject.GetComponent<AudioSource>().PlayOneShot(sounds[Random.Range(0, sounds.Length)]);
            }
            else
            {
                this.gameObject.GetComponent<AudioSource>().volume = originalVol;
                this.gameObject.GetComponent<AudioSource>().PlayOneShot(sounds[Random.Range(0, sounds.Length)]);
            }
        }
    }
}
