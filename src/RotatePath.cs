/*
 * Each enable hides every object in RandomPaths and shows one at random. Each physics step paints
 * all images green while isOn is set and white otherwise, and a click turns the piece 90 degrees
 * about its Z axis with a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class RotatePath : MonoBehaviour
{
    public AudioSource click;
    public Image[] images;
    public bool isOn;
    public bool randomCreate;
    public GameObject[] RandomPaths;
    public Transform[] ColliderObj;
    public bool isPowered;

    void OnEnable()
    {
        foreach (GameObject rPath in RandomPaths)
        {
            rPath.SetActive(false);
        }

        // The integer Random.Range excludes its upper bound, so the index runs from 0 to Length -
        // 1; an empty array leaves index 0 out of range.
        RandomPaths[Random.Range(0, RandomPaths.Length)].SetActive(true);
    }

    private void FixedUpdate()
    {
        if (isOn)
        {
            // Only the first image is tested, so the array is repainted just on the step after
            // isOn changes.
            if (images[0].color != Color.green)
            {
                foreach (Image img in images)
                {
                    img.color = Color.green;
                }
            }
        }
        else
        {
            if (images[0].color != Color.white)
            {
                foreach (Image img in images)
                {
                    img.color = Color.white;
                }
            }
        }
    }

    public void RotateOnClick()
    {
        transform.Rotate(0, 0, 90f);
        click.Play();
    }
}
