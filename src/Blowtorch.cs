/*
 * Drives the blowtorch flame from the use_item button. After the button has been held for a short
 * time, it grows the flame, light and flame sound and sets PS.blowtorch_blowing. On release, or
 * while the player is carrying or hiding, these fade back and the flag clears. While the torch is
 * blowing, the spark sound rises when PS.blowtorch_hitting is set and fades when it is not.
 */
using UnityEngine;
using Rewired;

public class Blowtorch : MonoBehaviour
{
    Transform blowtorch_object;
    public Light blowtorch_light;
    public Rewired.Player rewiredPlayer;
    PlayerScript PS;
    public AudioSource flameSound;
    public AudioSource sparkSound;
    float holdTime;
    float blowtorch_size;
    Transform camT;
    public LayerMask mask;
    void Start()
    {
        rewiredPlayer = ReInput.players.GetPlayer(0);
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        camT = PS.cam;
        blowtorch_object = GetComponentInChildren<AnimatedTextureUVs>().gameObject.transform;
        // flameSound is replaced by the first AudioSource found on this object or its children,
        // overriding any value set in the inspector.
        flameSound = GetComponentInChildren<AudioSource>();
    }
    void Update()
    {
        // The scale is applied every frame, so a size of 1 gives a flame 1.25 times taller than it
        // is wide.
        blowtorch_object.localScale = new Vector3(blowtorch_size, blowtorch_size * 1.25f, blowtorch_size);
        if (rewiredPlayer.GetButton("use_item") && PS.isCarrying==false && PS.isHiding==false)
        {
            holdTime += Time.deltaTime;
            // Presses shorter than 0.1 s do not light the torch.
            if (holdTime > 0.1f)
            {
                PS.blowtorch_blowing = true;
                // Size, light and volume grow only while below their caps, so the last frame can
                // overshoot slightly; for example, size 0.95 with deltaTime 0.02 becomes 1.15.
                if (blowtorch_size < 1)
                {
                    blowtorch_size += Time.deltaTime * 10;
                }
                if(blowtorch_light.intensity<2)
                {
                    blowtorch_light.intensity += Time.deltaTime * 15;
                }
                if(flameSound.volume < 0.6f)
                {
                    flameSound.volume += Time.deltaTime * 5;
                }
                if(PS.blowtorch_hitting)
                {
                    if(sparkSound.volume < 0.6f)
                    {
                        sparkSound.volume += Time.deltaTime * 5;
                    }
                }
                else
                {
                    if (sparkSound.volume > 0)
                    {
                        sparkSound.volume -= Time.deltaTime * 5;
                    }
                }
            }
        }
        else
        {
            holdTime = 0;
            PS.blowtorch_blowing = false;
            if (sparkSound.volume > 0)
            {
                sparkSound.volume -= Time.deltaTime * 5;
            }
            if (blowtorch_size > 0)
            {
                // Only the size is clamped at zero, which keeps the flame scale from going
                // negative.
                blowtorch_size = Mathf.Max(0f, blowtorch_size - Time.deltaTime * 10);
            }
            if (blowtorch_light.intensity > 0)
            {
                blowtorch_light.intensity -= Time.deltaTime * 15;
            }
            if (flameSound.volume > 0)
            {
                flameSound.volume -= Time.deltaTime * 5;
            }
        }
    }
}
