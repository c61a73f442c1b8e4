/*
 * On each enable, plays the AudioSource at a random pitch between 0.9 and 1.1.
 */
using UnityEngine;

public class RandomPitch : MonoBehaviour
{
    void OnEnable()
    {
        AudioSource source = gameObject.GetComponent<AudioSource>();
        source.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        source.Play();
    }
}
