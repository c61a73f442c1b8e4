/*
 * Checks weld_progress each frame. Once it reaches 100, every transform in Doors_To_Unlock is
 * retagged "Door", the indicator is hidden and this object destroys itself, so the unlock runs
 * once.
 */
using UnityEngine;

public class WeldDoor : MonoBehaviour
{
   public float weld_progress;
    public Transform[] Doors_To_Unlock;
    public GameObject indicator;
    
    void Start()
    {
        
    }

    void Update()
    {
        if (weld_progress >= 100f)
        {
            foreach (var dd in Doors_To_Unlock)
            {
                dd.tag = "Door";
            }
            indicator.SetActive(false);
            Destroy(gameObject);
        }
    }
}
