/*
 * Moving letter in a signal minigame. It slides left at 160 units per second and scores on the
 * player script when it hits a trigger.
 */
using UnityEngine;

public class LetterMove : MonoBehaviour
{

    private float moveTime;
    public bool isBad;
    public PlayerScript PS;
    public AudioSource successBeep;
    public AudioSource failBeep;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.Translate(Vector3.left * Time.deltaTime * 160f);

	}

    public void OnTriggerEnter(Collider other)
    {
        Debug.Log("ENTERED");

        // At "Carrot" a good letter adds a hijack and a bad one adds a fail. Either way the letter
        // is removed.
        if (other.tag == "Carrot")
        {
            if (!isBad)
            {
                successBeep.Play();
                PS.signalHijack += 1;
            }
            else
            {
                failBeep.Play();
                PS.signalFail += 1;
            }

            Destroy(this.gameObject);
        }

        if (other.tag == "PDAFail")
        {
            // Only good letters that reach "PDAFail" count as a fail; bad ones are removed without
            // scoring.
            if (!isBad)
            {
                PS.signalFail += 1;
                failBeep.Play();
            }
            Destroy(this.gameObject);
        }
    }
}
