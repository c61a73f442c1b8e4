/*
 * Opens the exit door only when the vase is destroyed and neither the brass key nor the mind
 * painting remains among the Pickupable-tagged objects. The check runs every 2.5 s, and at once
 * after Tab or Escape.
 */
using UnityEngine;

public class IntroCheckStatus : MonoBehaviour
{
    float checkTimer;
    public bool vaseDestroyed, paintingStolen, keyTaken;
    public GameObject VaseObj;
    PlayerScript PS;

    public GameObject exitDoor;

    public void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }
    void Update()
    {

        checkTimer += Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Escape))
        {
            // 3 is above the 2.5 s threshold, so the check runs on this same frame.
            checkTimer = 3f;
        }

        if (checkTimer > 2.5f)
        {
            checkTimer = 0f;

            if (VaseObj == null)
            {
                // Destroyed Unity objects compare equal to null; once set, the flag is never
                // cleared.
                vaseDestroyed = true;
            }

            GameObject[] allItems = GameObject.FindGameObjectsWithTag("Pickupable");

            // Both flags start true and are cleared if a matching object, or its Instantiate-made
            // (Clone) copy, still exists.
            keyTaken = true;
            paintingStolen = true;

            foreach (GameObject item in allItems)
            {
                if (item.name == "Brass_Key" || item.name == "Brass_Key(Clone)")
                {
                    keyTaken = false;
                }
                if (item.name == "Mind_Painting" || item.name == "Mind_Painting(Clone)")
                {
                    paintingStolen = false;
                }
            }

            if (vaseDestroyed && paintingStolen && keyTaken)
            {
                exitDoor.SetActive(true);
            }
            else
            {
                exitDoor.SetActive(false);
            }
        }
    }

}
