/*
 * Component with empty Start and Update methods, so it adds no behaviour.
 */
using UnityEngine;

public class AssignSlot : MonoBehaviour
{
    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
