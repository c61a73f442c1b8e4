/*
 * Plays a car radio playlist while the player sits in the car and either the engine is running or
 * the time-pass camera is active. Switching on picks a random track, after which clips play in
 * order and wrap at the end. Playback pauses while timeScale is 0, is muted during police chases,
 * fades in to 0.75 and fades out when off. The change_song button stops the current clip so the
 * next one starts.
 */
using UnityEngine;
using UnityEngine.UI;
using TurnTheGameOn.SimpleTrafficSystem;
using Cinemachine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using HighlightPlus;
using Rewired;
using Obi;
using Color = UnityEngine.Color;
using EasyRoads3Dv3;
using SensorToolkit;

public class Radio : MonoBehaviour
{
    public AudioSource source;
    public AudioSource clankSound;
    public AudioClip[] clips;
    bool isOn;
    int currentSong;
    public CarController car_controller;
    PassTime pass_time;
    PlayerScript PS;
    bool paused;


    // Start is called before the first frame update
    void Start()
    {
        pass_time = FindObjectOfType<PassTime>();
        PS = FindObjectOfType<PlayerScript>();
    }

    public void PlayNextSong()
    {
        currentSong++;
        // Wraps to 0 after the last clip: with 4 clips, index 3 is followed by 0.
        if (currentSong >= clips.Length)
        {
            currentSong = 0;
        }
        source.clip = clips[currentSong];
        source.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if(car_controller.engine_running || pass_time.cam_object.activeInHierarchy)
        {
            if (car_controller.is_sitting_inside)
            {
                if (!isOn)
                {
                    int random = Random.Range(0, clips.Length);
                    currentSong = random;
                    isOn = true;
                    source.clip = clips[random];
                    source.Play();
                }
            }
            else
            {
                isOn = false;
            }
        }
        else
        {
            isOn = false;
        }

        if (!Application.isFocused)
        {
            // Nothing below runs while the window lacks focus, so song changes, pausing and fades
            // freeze until focus returns.
            return;
        }

        if (isOn)
        {
            // A timeScale of 0 is treated as paused: playback is paused once and resumed when time
            // runs again.
            if(Time.timeScale > 0)
            {
                if (PS.rewiredPlayer.GetButtonDown("change_song"))
                {
                    // Stopping is enough to skip a song, because the isPlaying check below starts
                    // the next one in the same frame.
                    source.Stop();
                    clankSound.Play();
                }

                if (paused)
                {
                    paused = false;
                    source.UnPause();
                }

                if (!source.isPlaying)
                {
                    PlayNextSong();
                }

                if (!PS.isPoliceChase)
                {
                    if (source.volume < 0.75f)
                    {
                        // Unscaled time keeps the fade independent of timeScale; starting from 0,
                        // the volume reaches about 0.75 in roughly 0.75 seconds.
                        source.volume += Time.unscaledDeltaTime;
                    }
                }
                else
                {
                    source.volume = 0f;
                }
            }
            else
            {
                if (!paused)
                {
                    source.Pause();
                    paused = true;
                }
            }

            
        }
        else
        {
            paused = false;
            if(source.volume > 0)
            {
                // Fades out three times faster than it fades in, taking about a quarter second to
                // go from 0.75 to 0.
                source.volume -= Time.unscaledDeltaTime * 3;
            }
        }


    }
}
