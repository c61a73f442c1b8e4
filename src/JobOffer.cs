/*
 * Computer job board entry whose progress is stored in SPrefs under job_pref: 0 is not accepted, 1
 * accepted, 2 finished and awaiting claim, 3 claimed. OnEnable fetches the player script and may
 * promote the job to 2. CheckAll then rebuilds the card from the player's reputation and the job
 * state. AcceptJob and ClaimRewards change the state, show a popup through the player's reputation
 * text and animation, and call CheckAll again. PS is assigned only in OnEnable, so the other
 * methods assume the object has been enabled first.
 */
using UnityEngine.UI;
using UnityEngine;

public class JobOffer : MonoBehaviour
{

    public string job_pref;
    public string jobOfferName;
    public string jobOfferType;
    public string jobOfferLocation;

    public GameObject requiredReputation;
    public Text requiredRepTxt;
    /// <summary>
    /// Minimum PS.reputationAmount needed for the offer card to appear. Below it only the
    /// requirement panel is shown.
    /// </summary>
    public int required_reputation = 10;

    public GameObject jobOfferObj;
    public Text jobOfferNameTxt;
    public Text jobOfferInfoTxt;

    public GameObject JobDetailsObj;
    public Text jobDetailTxt;
    public string jobDetail;

    public GameObject jobAcceptButton;
    public GameObject JobAcceptedObj;
    public GameObject JobAcceptedImg;
    public GameObject ClaimRewardsButton;
    public GameObject MoreButton;

    private PlayerScript PS;
    public int pay = 200;
    public int addXP = 100;

    public int addRep = 50;
    public UseComputer useComputerScript;

    public Image missionImageMain;
    public Sprite missionImage;

    public bool checkForItem;
    public string itemXP_pref;
    public string item_name;

    // Use this for initialization
    void Start () 
    {
	
	}

    public void OpenJobDetails()
    {
        JobDetailsObj.SetActive(true);
        jobDetailTxt.text = BridaVo.Manager.GetText(jobDetail) + "\n" + BridaVo.Manager.GetText("reward") + ": " + pay.ToString() + "$, " + addXP.ToString() + "XP, " + addRep.ToString() + " " + BridaVo.Manager.GetText("reputation");

        if (missionImage != null)
        {
            missionImageMain.sprite = missionImage;
        }

        // Only states 0 and 1 toggle the buttons. For 2 or 3 the buttons keep whatever was shown
        // last.
        if (SPrefs.GetInt(job_pref) == 0)
        {
            jobAcceptButton.SetActive(true);
            JobAcceptedObj.SetActive(false);
        }

        else if (SPrefs.GetInt(job_pref) == 1)
        {
            jobAcceptButton.SetActive(false);
            JobAcceptedObj.SetActive(true);
        }
    }

    public void AcceptJob()
    {
        PS.reputationTxt.text = BridaVo.Manager.GetText("new_job") + ": " + BridaVo.Manager.GetText(jobOfferName) + " (" + jobOfferLocation + ")";
        PS.reputationAnim.Play("Reputation1");
        // Adds one rather than writing 1, so accepting from state 0 yields 1.
        SPrefs.SetInt(job_pref, SPrefs.GetInt(job_pref) + 1);

        CheckAll();
    }

    public void ClaimRewards()
    {
        // Reputation is raised before CheckAll below, so the card is rebuilt against the new
        // amount. CheckLevelUp runs last, after the XP has been added.
        PS.moneyAm += pay;
        PS.currentXPPoints += addXP;
        PS.IncreaseReputation(addRep);
        PS.reputationAnim.Stop();
        PS.SaveMoneyAmount();

        PS.reputationTxt.text = BridaVo.Manager.GetText("job_complete") + "!  "  + "(" + pay.ToString() + "$, " + addXP.ToString() + "XP, " + addRep.ToString() + " " + BridaVo.Manager.GetText("reputation") + ")";
        PS.reputationAnim.Play("Reputation1");

        // State 3 makes the following CheckAll hide this offer. Jobs_Complete counts claimed jobs
        // across all offers.
        SPrefs.SetInt(job_pref, 3);
        SPrefs.SetInt("Jobs_Complete", SPrefs.GetInt("Jobs_Complete") + 1);

        if (checkForItem)
        {
            PS.invScript.ReloadButtonList();
        }

        CheckAll();
        PS.CheckLevelUp();
    }

    public void CheckAll()
    {
        if (PS.reputationAmount >= required_reputation)
        {
            jobOfferObj.SetActive(true);
            requiredReputation.SetActive(false);

            if (SPrefs.GetInt(job_pref) == 1)
            {
                JobAcceptedImg.SetActive(true);
                MoreButton.SetActive(true);
                ClaimRewardsButton.SetActive(false);
            }
            else if (SPrefs.GetInt(job_pref) == 2)
            {
                JobAcceptedImg.SetActive(true);
                MoreButton.SetActive(false);
                ClaimRewardsButton.SetActive(true);
            }
            else if (SPrefs.GetInt(job_pref) == 3)
            {
                // Claimed offers deactivate their own object.
                this.gameObject.SetActive(false);
            }
            else
            {
                JobAcceptedImg.SetActive(false);
            }

            jobOfferNameTxt.text = BridaVo.Manager.GetText(jobOfferName);
            jobOfferInfoTxt.text = BridaVo.Manager.GetText("job_type") + ": " + BridaVo.Manager.GetText(jobOfferType) + "\n" + BridaVo.Manager.GetText("localization") + ": " + jobOfferLocation + "\n" + BridaVo.Manager.GetText("reward") + ": " + pay.ToString() + "$, " + addXP.ToString() + "XP, " + addRep.ToString() + " " + BridaVo.Manager.GetText("reputation");
        }
        else
        {
            jobOfferObj.SetActive(false);
            requiredReputation.SetActive(true);
            // Shows the required amount, then the current one in parentheses, e.g. 10 (4) when the
            // player has 4.
            requiredRepTxt.text = BridaVo.Manager.GetText("required_reputation") + ": " + required_reputation.ToString() + " (" + PS.reputationAmount.ToString() + ")";
        }
    }

    private void OnEnable()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();

        if (checkForItem)
        {
            // For item jobs, an itemXP_pref value of 1 moves the job to state 2. This happens only
            // from states below 2, so a claimed job stays at 3.
            if (SPrefs.GetInt(itemXP_pref) == 1 && SPrefs.GetInt(job_pref) < 2)
            {
                SPrefs.SetInt(job_pref, 2);
            }
        }

        CheckAll();
    }

    
}
