/*
 * Plays randomClips as a playlist from a random start, moving to the next clip whenever playback
 * stops unless SwitchOffOn turned it off. Each frame it eases the mixer's HideoutVolume toward -7
 * during a PS phone conversation, -5 while PS.isOnPC and 0 otherwise. It also clears a highlight
 * 0.15 s after it was set.
 */
using UnityEngine;
using Rewired;
using HighlightPlus;
using UnityEngine.Audio;

public class HideoutRadio : MonoBehaviour
{
    public AudioSource radioSource;
    public AudioMixer mixerr;
    public AudioSource button;
    public AudioClip[] randomClips;
    int currentSong;
    public HighlightEffect highlight_effect;
    float highlightOff;
    PlayerScript PS;
    void Start()
    {
        PS = FindObjectOfType<PlayerScript>();
        int randomSong = Random.Range(0,randomClips.Length);
        currentSong = randomSong;
        radioSource.clip = randomClips[currentSong];
        radioSource.Play();
        try
        {
            highlight_effect = gameObject.GetComponent<HighlightEffect>();
        }
        catch { }

    }

    public void PlayNextSong()
    {
        currentSong += 1;
        // Wraps after the last clip; with 4 clips, index 3 is followed by 0.
        if(currentSong >= randomClips.Length)
        {
            currentSong = 0;
        }
        radioSource.clip = randomClips[currentSong];
        radioSource.Play();
    }

    float lerpVolume;
    float actualValue;
    bool isOff;
    void Update()
    {
        if (highlight_effect != null && highlight_effect.highlighted)
        {
            highlightOff += Time.deltaTime;
            if (highlightOff > 0.15f)
            {
                highlightOff = 0;
                highlight_effect.highlighted = false;
            }
        }

        // Auto-advance needs the radio switched on and the application focused.
        if (!isOff && !radioSource.isPlaying && Application.isFocused)
        {
            PlayNextSong();
        }

        if (PS.having_phone_convo)
        {
            lerpVolume = -7;
        }
        else if(PS.isOnPC)
        {
            lerpVolume = -5f;
        }
        else
        {
            lerpVolume = 0f;
        }

        // Closes a deltaTime fraction of the remaining gap each frame, about 1/60 of it at 60 fps,
        // so the volume eases instead of jumping.
        actualValue = Mathf.Lerp(actualValue, lerpVolume, Time.deltaTime);
        mixerr.SetFloat("HideoutVolume", actualValue);
    }

    public void SwitchOffOn()
    {
        button.Play();
        // Switching on starts the next clip rather than resuming the stopped one.
        if (radioSource.isPlaying)
        {
            isOff = true;
            radioSource.Stop();
        }
        else
        {
            isOff = false;
            PlayNextSong();
        }
    }
}
