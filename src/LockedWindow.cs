/*
 * Locked window that can be opened quietly or broken. BeginCut hands control to the player and the
 * WindowOpenMaster. UnlockWindow and BrokeWindow both turn the object into a usable door: they
 * enable its Door component, retag it "Door" and remove this component. Windows[0] is the intact
 * glass, and Windows[1] is a broken version spawned in its place.
 */
using UnityEngine;

public class LockedWindow : MonoBehaviour
{

    public bool isWindow;
    private bool brokeGlass;
    public GameObject[] Windows;
    public HighlightPlus.HighlightEffect highlightt;
    public WindowOpenMaster WOM;
    private PlayerScript PS;
    private float highlightOff;
    public bool isTutorial;
    public bool canBreak = true;
    public SelectResidence assigned_residence;

    public bool complete_mission;

    // Use this for initialization
    void Start()
    {
        highlightt = this.gameObject.GetComponent<HighlightPlus.HighlightEffect>();
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        WOM = GameObject.FindGameObjectWithTag("WindowOpenMaster").GetComponent<WindowOpenMaster>();

        // Any exception while configuring the highlight is swallowed, so Start still completes
        // when the HighlightEffect is absent.
        try
        {
            highlightt.enabled = true;
            highlightt.highlighted = false;
            highlightt.fadeInDuration = 0.3f;
            highlightt.fadeOutDuration = 0.3f;
        }
        catch
        {

        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void BeginCut()
    {
        PS.WindowCutEnable();
        WOM.BeginCutting(this, isTutorial);
    }

    public void UnlockWindow()
    {
        this.gameObject.GetComponent<Door>().enabled = true;
        Windows[0].SetActive(false);
        this.gameObject.tag = "Door";
        Destroy(this);
    }

    public void BrokeWindow()
    {
        // Destroy(this) takes effect at the end of the frame. This flag stops a second call in the
        // same frame from spawning another broken window or alerting again.
        if (!brokeGlass)
        {
            brokeGlass = true;
            Windows[0].SetActive(false);

            GameObject damaged_window = Instantiate(Windows[1], Windows[0].transform.position, Windows[0].transform.rotation);
            damaged_window.transform.localScale = Windows[0].transform.localScale;

            // When the player is on this residence, alerting goes through the player's
            // AlertNPCsOnPossesion. Otherwise each AI of the residence hears a sound at the
            // window's position.
            if(PS.currentPossesionScript == assigned_residence && PS.isOnPossesion)
            {
                PS.AlertNPCsOnPossesion(1, null);
            }
            else
            {
                for (int i = 0; i < assigned_residence.AIs.Length; i++)
                {
                    assigned_residence.AIs[i].HeardSoundAction(this.transform.position, false); 
                }
            }

            this.gameObject.GetComponent<Door>().enabled = true;
            this.gameObject.tag = "Door";
            Destroy(Windows[0]);

            if (complete_mission)
            {
                this.gameObject.GetComponent<Mission_Item>().Mission_Complete();
            }

            Destroy(this);
        }
    }

}
