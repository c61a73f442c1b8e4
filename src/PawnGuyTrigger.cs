/*
 * Greets the player once. The first time an object tagged Player enters the trigger, a random
 * greeting clip plays and the head nod animation runs for about two seconds, then the character
 * fades back to idle.
 */
using UnityEngine;

public class PawnGuyTrigger : MonoBehaviour
{
    bool playingHi;
    float hiTimer;
    public Animation guyAnim;
    public AudioSource greeting;
    public AudioClip[] greetings;
    bool playedOnce;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (playingHi)
        {
            hiTimer += Time.deltaTime;
            guyAnim.CrossFade("HeadNod", 0.3f);
            // hiTimer only counts while nodding and is reset here for the next greeting.
            if (hiTimer > 2)
            {
                hiTimer = 0;
                playingHi = false;
            }
        }
        else
        {
            guyAnim.CrossFade("IdleRon", 0.3f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && playedOnce == false)
        {
            playedOnce = true;
            greeting.PlayOneShot(greetings[Random.Range(0, greetings.Length)]);
            playingHi = true;
        }
    }
}
