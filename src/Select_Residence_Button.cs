/*
 * A menu button that selects one residence. Start finds the SelectResidence whose houseNumber
 * equals house_number among objects tagged "Residence_Script". OnEnable makes the button usable
 * only when the discovery value is 1, and Selectt moves the selected mark to this button and calls
 * SelectResidence1.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using ControlFreak2;
using TMPro;
using TMPro.Examples;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

public class Select_Residence_Button : MonoBehaviour
{
    /// <summary>
    /// If no residence matches, this_residence_script keeps whatever the inspector assigned.
    /// </summary>
    public int house_number = 101; // The default residence

    List<SelectResidence> residence_Scripts;

    public SelectResidence this_residence_script;

    public Image selected_image;

    public GameObject undiscoveredObj;

    public string discoverPref;


    // Start is called before the first frame update
    void Start()
    {
        GameObject[] residence_managers = GameObject.FindGameObjectsWithTag("Residence_Script");

        Debug.Log("RESIDENCES FOUND: " + residence_managers.Length);

        for (int i = 0; i < residence_managers.Length; i++)
        {
            if(residence_managers[i].GetComponent<SelectResidence>().houseNumber == house_number)
            {
                this_residence_script = residence_managers[i].GetComponent<SelectResidence>();
            }
        }
    }

    void OnEnable()
    {
        // Only a saved value of exactly 1 unlocks the button; any other value shows the
        // undiscovered cover and blocks clicks.
        if(SPrefs.GetInt(discoverPref) == 1)
        {
            undiscoveredObj.SetActive(false);

            gameObject.GetComponent<Button>().interactable = true;
        }

        else
        {
            undiscoveredObj.SetActive(true);

            gameObject.GetComponent<Button>().interactable = false;
        }

    }

    public void Selectt()
    {
        // Every sibling under the same parent is expected to carry a Select_Residence_Button,
        // since each one's selected image is cleared here.
        foreach (Transform child in transform.parent.transform)
        {
            Select_Residence_Button script_button = child.GetComponent<Select_Residence_Button>();

            script_button.selected_image.enabled = false;
        }

        // The residence is selected before this button's mark is turned on, after all siblings
        // were cleared, so exactly one button ends up marked.
        this_residence_script.SelectResidence1();

        selected_image.enabled = true;
    }

}
