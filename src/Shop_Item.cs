using UnityEngine;

public class Shop_Item : MonoBehaviour
{
    public GameObject preview_object;
    public string item_name;
    public int value;

    public string required_skill;
    public int required_skill_int;


    void Start()
    {

    }

    void Update()
    {
        
    }
}
