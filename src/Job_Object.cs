/*
 * World object tied to a job; it shows Indicator only while the job's SPrefs state is 1. If
 * destroyThisToComplete is set and it is destroyed in that state, it plays the job complete UI
 * animation. It also queues the job key on the JobManager for JobSuccess.
 */
using UnityEngine;
using UnityEngine.UI;

public class Job_Object : MonoBehaviour {

    public string job_pref;
    public string job_name;

   
    public GameObject Indicator;
    public bool destroyThisToComplete;

    private GameObject jobCompleteUI;
    private Text jobCompleteTxt;

    private JobManager JobManagerS;

    // Use this for initialization
    void Start () 
    {
        JobManagerS = GameObject.FindGameObjectWithTag("JobManager").GetComponent<JobManager>();
        
        if(SPrefs.GetInt(job_pref) == 1)
        {
            Indicator.SetActive(true);
        }
        else
        {
            Indicator.SetActive(false);
        }


        jobCompleteUI = GameObject.FindGameObjectWithTag("job_complete_UI");
        // Expects a child named "job_complete_name" carrying a Text, under the object tagged
        // "job_complete_UI".
        jobCompleteTxt = jobCompleteUI.transform.Find("job_complete_name").GetComponent<Text>();

    }

    public void Completed()
    {
        jobCompleteUI.GetComponent<Animation>().Play("mission_complete");  
        jobCompleteTxt.text = BridaVo.Manager.GetText("job_done") + ": " + BridaVo.Manager.GetText(job_name);
    }

    void OnDestroy()
    {
        if (SPrefs.GetInt(job_pref) == 1 && destroyThisToComplete)
        {
            Completed();
           
            JobManagerS.listOfPrefs.Add(job_pref);
        }
    }
}
