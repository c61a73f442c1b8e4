using UnityEngine;

/// <summary>
/// Shadows use shadow_intensity when the light is at or above min_intensity, otherwise none.
/// </summary>
public class Directional_Intensity : MonoBehaviour
{   
    public Light directional;
    public float min_intensity;
    public float shadow_intensity;
    float shadowFloat;
    float finalShadow;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        shadowFloat = Mathf.Lerp(shadowFloat, finalShadow, Time.deltaTime/5);
        if(directional.intensity >= min_intensity)
        {
            finalShadow = shadow_intensity;
        }else
        {
            finalShadow = 0;
        }
        directional.shadowStrength = shadowFloat;
    }
}
