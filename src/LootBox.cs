using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

/// <summary>
/// Empty marker component.
/// </summary>
public class LootBox : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
