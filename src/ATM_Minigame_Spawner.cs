using UnityEngine;

/// <summary>
/// Creates a minigame instance for a given ATM.
/// </summary>
public class ATM_Minigame_Spawner : MonoBehaviour
{
    public GameObject minigame_prefab;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Spawn_Minigame (ATM_Object atm)
    {
        // Placed at y -100, out of the world view. The manager reads the assigned ATM after 0.25
        // s, so assigning it right after Instantiate is early enough.
        GameObject objx = Instantiate(minigame_prefab, new Vector3(0, -100, 0), Quaternion.identity);
        objx.GetComponent<ATM_Minigame_Manager>().assigned_ATM = atm;
    }
}
