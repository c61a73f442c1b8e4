/*
 * This is one strip of tape on the box. Hovering highlights it until it is cut. Clicking an uncut
 * strip puts the knife at knifePos1, plays its sound and starts cutting, and Update slides the
 * knife toward knifePos2. On arrival the strip is marked cut, the cut visual appears, the knife
 * hides, and mainScript.CheckTapes checks whether every tape is done. ResetTape returns the strip
 * to the uncut state.
 */
using UnityEngine;
using HighlightPlus;
public class Tape : MonoBehaviour
{
    public bool wasCut;
    public GameObject cutObject;
    public Transform knifePos1, knifePos2;
    public bool isCutting;
    public Transform knifeObj;
    HighlightEffect thisHighlight;
    public CardboardMinigame mainScript;
    // Start is called before the first frame update
    void Start()
    {
        thisHighlight = gameObject.GetComponent<HighlightEffect>();
    }

    public void ResetTape()
    {
        wasCut = false;
        isCutting = false;
        knifeObj.gameObject.SetActive(false);
        cutObject.SetActive(false);
    }

    private void OnMouseOver()
    {
        if (!wasCut)
        {
            thisHighlight.highlighted = true;
        }
    }
    private void OnMouseExit()
    {
        // The highlight stays on during a cut even if the mouse moves away.
        if (!isCutting)
        {
            thisHighlight.highlighted = false;
        }
    }

    private void OnMouseDown()
    {
        // Clicking again during a cut restarts the knife from knifePos1.
        if (!wasCut)
        {
            knifeObj.gameObject.SetActive(true);
            knifeObj.GetComponent<AudioSource>().Play();
            knifeObj.transform.position = knifePos1.position;
            knifeObj.transform.rotation = knifePos1.rotation;                   
            isCutting = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isCutting)
        {
            // The knife moves at a third of a unit per second, so a gap of 0.5 units takes 1.5 s.
            knifeObj.transform.position = Vector3.MoveTowards(knifeObj.transform.position,knifePos2.transform.position,Time.deltaTime / 3);
            knifeObj.transform.rotation = Quaternion.RotateTowards(knifeObj.transform.rotation,knifePos2.transform.rotation,Time.deltaTime / 3);
            // MoveTowards lands exactly on the target on its last step, so this equality test is
            // met.
            if (knifeObj.transform.position == knifePos2.position)
            {
                isCutting = false;
                wasCut = true;
                cutObject.SetActive(true);
                knifeObj.gameObject.SetActive(false);
                thisHighlight.highlighted = false;
                mainScript.CheckTapes();
            }
        }
    }
}
