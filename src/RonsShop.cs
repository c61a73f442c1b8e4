/*
 * Shows shop UI while the player stands in this trigger. An empty-handed player gets
 * ActivateButton, and a player carrying a big item gets the sell panel with dropBigItemBlock set.
 * Leaving clears the block and hides both.
 */
using UnityEngine;
using UnityEngine.UI;

public class RonsShop : MonoBehaviour
{
    public GameObject ActivateButton;
    public GameObject SellBigItem;
    public Text bigItemValue;
    private PlayerScript PS;
    // Start is called before the first frame update
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (!PS.isCarrying)
            {
                ActivateButton.SetActive(true);
            }
            else
            {
                // The carry check runs only on entry, so picking up an item while already inside
                // does not switch panels.
                PS.dropBigItemBlock = true;
                SellBigItem.SetActive(true);
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            PS.dropBigItemBlock = false;
            ActivateButton.SetActive(false);
            SellBigItem.SetActive(false);
        }
    }
}
