/*
 * Lets the player click one hole in the cables minigame to send the current cable there. Hovering
 * highlights the hole, and clicking places the cable above it while Update eases it down. Hover
 * and click are both refused while this hole is busy, once currentHole reaches 3, or while the
 * minigame is resetting or sparking.
 */
using UnityEngine;

public class HighlightHole : MonoBehaviour
{
    public MeshRenderer thisMesh;
    public Material transparentMat, highlightedMat;
    public CablesMinigame minigameScript;
    public int holeNr;
    public Transform holeToGo;
    Transform cable;
    public bool goingToHole;

    void Start()
    {
        thisMesh.material = transparentMat;
    }

    void OnMouseEnter()
    {
        if(!goingToHole && minigameScript.currentHole < 3 && !minigameScript.resetting && !minigameScript.createSparks)
        {
            thisMesh.material = highlightedMat;
        }
    }
    void OnMouseDown()
    {
        if (!goingToHole && minigameScript.currentHole < 3 && !minigameScript.resetting && !minigameScript.createSparks)
        {
            MoveToHole();
        }
    }

    public void MoveToHole()
    {
        // The cable is chosen before AddNew runs, so it uses the currentHole value at click time.
        cable = minigameScript.cables[minigameScript.currentHole];
        thisMesh.material = transparentMat;

        minigameScript.AddNew(holeNr);

        Vector3 pos = new Vector3(holeToGo.position.x, holeToGo.position.y + 1f, holeToGo.position.z);
        cable.position = pos;
        goingToHole = true;
    }

    void Update()
    {
        if (goingToHole)
        {
            cable.position = Vector3.Lerp(cable.position, holeToGo.position, Time.deltaTime * 3f);
        }
    }

    void OnMouseExit()
    {

        thisMesh.material = transparentMat;
    }
}
