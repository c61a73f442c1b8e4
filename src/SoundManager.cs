/*
 * The first SoundManager to wake becomes the static instance, and later ones do not replace it.
 * PlaySound plays a source only while GameManagerPuzzle.soundEnabled is true.
 */
using UnityEngine.Audio;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource moveTileSound;
    public AudioSource pathCompletedSound;
    public AudioSource hintSound;
    public AudioSource goalSound;
    public AudioSource music;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void PlaySound(AudioSource source)
    {
        if (GameManagerPuzzle.soundEnabled)
        {
            source.Play();
        }
    }
}
