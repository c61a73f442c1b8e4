/*
 * Holds the bracelet index and reward item read by Jewelery_Minigame_Manager.
 */
using UnityEngine;

public class Jewelery_Item : MonoBehaviour
{
    public int activate_object_number;
    public ItemID final_item_script;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
