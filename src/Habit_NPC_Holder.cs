/*
 * Fills one row of an NPC schedule list: a portrait picked by isDog, an arrow over the current
 * hour, and one image per hour whose color and ShowAction.actionName come from the assigned AI's
 * BehaviourNumber and discoveredHabits at that hour. Refresh does nothing without an AI, and Hide
 * removes the row from both view and layout. The LayoutElement is cached in Awake, so both calls
 * need Awake to have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class Habit_NPC_Holder : MonoBehaviour
{
    public Image Time_Arrow;
    public Image[] habits_images;
    public AI assigned_AI;
    public GameManager GM;
    public GameObject allObj;
    LayoutElement layoutElement;
    public Image display_image;
    public Sprite humanSprite, dogSprite;

    private void Awake()
    {
        layoutElement = gameObject.GetComponent<LayoutElement>();
    }
    public void Hide()
    {
        allObj.SetActive(false);
        // ignoreLayout makes the parent layout group skip this row, so a hidden row leaves no gap;
        // Refresh sets it back to false.
        layoutElement.ignoreLayout = true;
    }
    public void Refresh()
    {
        if (assigned_AI != null)
        {
            allObj.SetActive(true);

            if (assigned_AI.isDog)
            {
                display_image.sprite = dogSprite;
            }
            else
            {
                display_image.sprite = humanSprite;
            }

            layoutElement.ignoreLayout = false;
            // The arrow takes x and z from the current hour's image and keeps its own y.
            Time_Arrow.transform.position = new Vector3(habits_images[GM.currentHour].transform.position.x, Time_Arrow.transform.position.y, habits_images[GM.currentHour].transform.position.z);

            // Image i stands for hour i, so the AI's per-hour arrays need at least
            // habits_images.Length entries.
            for (int i = 0; i < habits_images.Length; i++)
            {
                if (assigned_AI.BehaviourNumber[i] == 998)
                {
                    if (assigned_AI.discoveredHabits[i] == 1)
                    {
                        habits_images[i].color = new Color32(145, 255, 109, 223);
                        habits_images[i].GetComponent<ShowAction>().actionName = BridaVo.Manager.GetText("outofhouse");
                    }
                    else
                    {
                        habits_images[i].color = Color.gray;
                        habits_images[i].GetComponent<ShowAction>().actionName = BridaVo.Manager.GetText("unknown");
                    }
                }
                else if (assigned_AI.BehaviourNumber[i] == 997)
                {
                    if (assigned_AI.discoveredHabits[i] == 1)
                    {
                        habits_images[i].color = new Color32(97, 162, 255, 255);
                        habits_images[i].GetComponent<ShowAction>().actionName = assigned_AI.BedPoint.transform.name + " (" + BridaVo.Manager.GetText("sleeping") + ")";
                    }
                    else
                    {
                        habits_images[i].color = Color.gray;
                        habits_images[i].GetComponent<ShowAction>().actionName = BridaVo.Manager.GetText("unknown");
                    }
                }
                else
                {
                    if (assigned_AI.discoveredHabits[i] == 1)
                    {
                        habits_images[i].color = new Color32(255, 97, 106, 255);
                        // For 999 the sit point is found through sitNrs at this hour; any other
                        // number indexes walkDestinations directly.
                        if(assigned_AI.BehaviourNumber[i] == 999)
                        {
                            habits_images[i].GetComponent<ShowAction>().actionName = assigned_AI.SitPoints[assigned_AI.sitNrs[i]].transform.name;
                        }
                        else
                        {
                            habits_images[i].GetComponent<ShowAction>().actionName = assigned_AI.walkDestinations[assigned_AI.BehaviourNumber[i]].transform.name;
                        }
                    }
                    else
                    {
                        // Only a discoveredHabits value of exactly 1 counts as known; any other
                        // value shows gray with the unknown text.
                        habits_images[i].color = Color.gray;
                        habits_images[i].GetComponent<ShowAction>().actionName = BridaVo.Manager.GetText("unknown");
                    }
                }
            }
        }
    }
}
