/*
 * Loads audio from the location typed in the input field and plays it through this object's
 * AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundFileOpener : MonoBehaviour
{
    public InputField pathBox;

    // Use this for initialization
    void Start()
    {

    }

    public void PlayFile()
    {
        WWW www = new WWW(pathBox.text);
        // Busy-waits on isDone, holding the main thread until the request completes.
        while (true)
        {
            if (www.isDone) break;
        }
        if (www.error != null) print(www.error);
        AudioClip myClip = www.GetAudioClip(true, false);
        GetComponent<AudioSource>().clip = myClip;
        GetComponent<AudioSource>().Play();
    }
}
