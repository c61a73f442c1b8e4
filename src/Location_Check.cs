/*
 * Shows or hides a police icon and a police character when enabled, based on an alert counter
 * stored through SPrefs under a location key. Location_Check finds the GameManager by tag and
 * takes its Location_Manager entry at location_number; Location_Manager holds that key and reads
 * or steps the counter, counting 2 or more as alerted.
 */
using UnityEngine;
using UnityEngine.UI;

public class Location_Check : MonoBehaviour
{
    public int location_number;
    GameManager GM;

    public Image police_image;
    public GameObject policeMan_object;

    void OnEnable()
    {
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        Debug.Log("LOCATION ALERT: " + SPrefs.GetInt(GM.location_scripts[location_number].location_string));
        if (GM.location_scripts[location_number].CheckIfPoliceAlerted())
        {
            // Each null check lets a location leave the icon or the character unassigned.
            if (police_image != null)
            {
                police_image.enabled = true;
            }
            if (policeMan_object != null)
            {
                policeMan_object.SetActive(true);
            }
        } else {
            if (police_image != null)
            {
                police_image.enabled = false;
            }
            if (policeMan_object != null)
            {
                policeMan_object.SetActive(false);
            }
        }
    }
}

[System.Serializable]
public class Location_Manager
{
    [SerializeField]
    public string location_string;

    [SerializeField]
    public bool police_alerted;

    public bool CheckIfPoliceAlerted()
    {
        if (SPrefs.GetInt(location_string) >= 2)
        {
            return true;
        }
        return false;
    }

    public void RemoveAlert()
    {
        // Decrements only while the count is positive, so it stops at 0.
        if (SPrefs.GetInt(location_string) > 0)
        {
            SPrefs.SetInt(location_string, SPrefs.GetInt(location_string) - 1);
        }
    }

    public void SetAlert()
    {
        // Increments only while the count is 3 or less, so it tops out at 4: a count of 3 becomes
        // 4, and later calls do nothing.
        if (SPrefs.GetInt(location_string) <= 3)
        {
            SPrefs.SetInt(location_string, SPrefs.GetInt(location_string) + 1);
        }
    }
}
