/*
 * Holds a heavy item the player brings into a shop trigger. Entering while carrying takes the item
 * from the player, links it to its ItemID record, and flags that record as in the shop. Each frame
 * the item is eased toward its display slot until it is sold or picked up again. currentHeavy,
 * pickup_script and itemScript are shared state for one placed item at a time.
 */
using UnityEngine;

public class Shop_Heavy_Trigger : MonoBehaviour
{
    PlayerScript PS;

    Transform currentHeavy;
    public Transform[] placedPos;

    ItemID itemScript;
    Pickupable pickup_script;

    // Start is called before the first frame update
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    /// <summary>
    /// Clears the shop flag and destroys the placed item. It relies on an item having been placed.
    /// </summary>
    public void Sold_And_Reset()
    {
        itemScript.heavy_in_shop = false;
        Destroy(currentHeavy.gameObject);
        currentHeavy = null;
    }

    // Update is called once per frame
    void Update()
    {
        if (currentHeavy != null) {
            // Moves a share of the remaining distance each frame, set by Time.deltaTime * 3. At 60
            // fps that is 5 % per frame, so the item slows as it nears the slot.
            currentHeavy.transform.position = Vector3.Lerp(currentHeavy.position, placedPos[pickup_script.heavy_place_position_array].position, Time.deltaTime * 3f);
            currentHeavy.transform.rotation = Quaternion.Lerp(currentHeavy.rotation, placedPos[pickup_script.heavy_place_position_array].rotation, Time.deltaTime * 3f);

            // If the player is carrying this same item again, it is released from the shop and no
            // longer moved.
            if (PS.isCarrying && PS.CarryItem == currentHeavy) {
                itemScript.heavy_in_shop = false;
                currentHeavy = null;
            }
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && PS.isCarrying)
        {
            // A heavy item already placed loses its shop flag. That earlier object stays in the
            // scene but is no longer tracked or moved.
            if (currentHeavy != null)
                itemScript.heavy_in_shop = false;
            // The carried item is read before HeavyItemPlacedInCar is called.
            Transform carryItem = PS.CarryItem;
            PS.HeavyItemPlacedInCar();

            currentHeavy = carryItem;
            pickup_script = currentHeavy.GetComponent<Pickupable>();
            int item_number = currentHeavy.GetComponent<Pickupable>().item_ID;
            // Finds the record by matching item_ID. If none matches, itemScript keeps the previous
            // record.
            for (int i = 0; i < PS.item_IDs.Count; i++)
            {
                if (PS.item_IDs[i].item_ID == item_number)
                {
                    itemScript = PS.item_IDs[i];
                    break;
                }
            }
            itemScript.heavy_in_shop = true;
        }
    }
}
