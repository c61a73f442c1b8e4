/*
 * Places a car object on a lift. PlaceOnLift reparents thisMain under newParent, copies
 * placePoint's local pose, disables this object's BoxCollider, retags maskDoor as "Door" and calls
 * the lift's TurnDown. Update turns the highlight off 0.15 s after it comes on, so it stays lit
 * only while something keeps re-enabling it.
 */
using HighlightPlus;
using UnityEngine;

public class PutOnLift : MonoBehaviour
{
    public bool isOnLift;
    public Door maskDoor;
    public Transform placePoint;
    public Transform thisMain;
    public HighlightEffect highlightt;
    private float highlightOff;
    public Transform newParent;
    public Moveliftcar liftScript;
    public string carName;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void PlaceOnLift()
    {
        isOnLift = true;
        maskDoor.tag = "Door";
        gameObject.GetComponent<BoxCollider>().enabled = false;
        thisMain.parent = newParent;
        // Local values are copied, so placePoint's pose is applied relative to newParent.
        thisMain.localPosition = placePoint.localPosition;
        thisMain.localRotation = placePoint.localRotation;
        liftScript.TurnDown();
    }
    // Update is called once per frame
    void Update()
    {
        if (highlightt.highlighted)
        {
            highlightOff += Time.deltaTime;
            if (highlightOff > 0.15f)
            {
                highlightOff = 0;
                highlightt.highlighted = false;
            }
        }
    }
}
