/*
 * Plays a one-time greeting: the first time the player enters the trigger, Update crossfades to
 * "SayHi" for 4.5 s and then back to "IdleRon".
 */
using UnityEngine;

public class RonAnimation : MonoBehaviour
{
    public Animation guyAnim;
    /// <summary>
    /// played is never cleared, so later entries never replay the greeting; isPlaying marks the 4.5
    /// s window.
    /// </summary>
    private bool played;
    private bool isPlaying;
    private float playTime;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (played == false)
            {
                played = true;
                isPlaying = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlaying)
        {
            playTime += Time.deltaTime;
            guyAnim.CrossFade("SayHi", 0.5f);
            if (playTime > 4.5f)
            {
                playTime = 0;
                isPlaying = false;
            }
        }
        else
        {
            guyAnim.CrossFade("IdleRon", 0.5f);
        }
    }
}
