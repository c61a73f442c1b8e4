/*
 * This is a placement trigger for cardboard boxes. When the player enters carrying a box and no
 * earlier box item is still out, the box is taken from the player and Update eases it onto
 * placePos. While a box sits here the knife trigger and its highlight are on. During the minigame
 * the box is handed over as current_box and hidden. Picking the box up clears the slot and starts
 * a 0.5 s placement cooldown, and a newly placed box is untagged for 1 s so it cannot be grabbed
 * at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HighlightPlus;
public class PlaceCardboard : MonoBehaviour
{
    public Transform placePos;
    public Transform placedObj;
    PlayerScript PS;
    Pickupable placed_script;
    public HighlightEffect highlightKnife;
    public GameObject knifeTrigger;
    public GameObject DisableWhenMinigame;
    bool canPlace;
    // Start is called before the first frame update
    void Start()
    {   
        canPlace = true;
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    public IEnumerator CanPlaceDelay()
    {
        canPlace = false;
        yield return new WaitForSeconds(0.5f);
        canPlace = true;
    }

    public IEnumerator ItemPickDelay()
    {
        placedObj.tag = "Untagged";
        yield return new WaitForSeconds(1f);
        placedObj.tag = "Pickupable";
    }

    // Update is called once per frame
    void Update()
    {
        if(PS.cardboard_minigame_script.isWorking)
        {
            DisableWhenMinigame.SetActive(false);
        }else
        {
            DisableWhenMinigame.SetActive(true);
        }
        if (placedObj != null)
        {
            knifeTrigger.SetActive(true);
            highlightKnife.highlighted = true;
            // Each frame the box covers about 5×deltaTime of the remaining gap, roughly 8% at 60
            // fps, so it eases in without landing exactly.
            placedObj.transform.position = Vector3.Lerp(placedObj.transform.position, placePos.position, Time.deltaTime * 5);
            placedObj.transform.rotation = Quaternion.Lerp(placedObj.transform.rotation, placePos.rotation, Time.deltaTime * 5);
            if (PS.cardboard_minigame_script.isWorking)
            {
                PS.cardboard_minigame_script.current_box = placedObj.gameObject;
                // The minigame destroys this box on a win; Unity's null check then reads placedObj
                // as null, and the else branch turns the knife off.
                placedObj.gameObject.SetActive(false);
            }else
            {
                placedObj.gameObject.SetActive(true);
            }
            // isCarried means the player picked the box back up, so the slot is freed.
            if (placed_script.isCarried)
            {
                StartCoroutine(CanPlaceDelay());
                placedObj = null;
            }         
        }else
        {
            knifeTrigger.SetActive(false);
            highlightKnife.highlighted = false;
        }
    }
 
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (canPlace)
            {
                if (PS.isCarrying)
                {
                    // A box is accepted only when the item from the previous box no longer exists.
                    if (PS.CarryItem.GetComponent<Pickupable>().itemScript.is_cardboard && PS.cardboard_minigame_script.spawnedObj1 == null)
                    {
                        Transform go = PS.CarryItem;
                        PS.HeavyItemPlacedInCar();
                        placedObj = go;
                        placed_script = placedObj.GetComponent<Pickupable>();
                        StartCoroutine(ItemPickDelay());
                    }else
                    {
                        // The same warning appears when a box is carried but the previous item
                        // still exists.
                        PS.warningSpawner.SpawnWarning("needs_to_be_cardboard");
                    }
                }
            } 
        }
    }
}
