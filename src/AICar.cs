/*
 * Holds public references to a lights object and a SidewalkNPCDetect component, but its Start,
 * Update and Spot bodies are empty, so it adds no behaviour.
 */
using UnityEngine;

public class AICar : MonoBehaviour
{
    public GameObject CarLights;
    float carlightsF;
    public SidewalkNPCDetect carAI;
    void Start()
    {

    }
    void Update()
    {
    }
    public void Spot()
    {
        
    }
}
