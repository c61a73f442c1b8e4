// How lit the player stands (bright, 0..1), worked out from the scene's enabled lights: a directional light
// lights everything by its intensity, a point or spot light by its intensity fading out over its range.
using UnityEngine;

public class ShadowDetector : MonoBehaviour
{
    public float bright;
    // Seconds between two readings of the scene's lights.
    public float interval = 0.1f;

    float timer;

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer > 0f)
        {
            return;
        }
        timer = interval;
        float sum = 0f;
        Vector3 pos = transform.position;
        foreach (Light l in FindObjectsOfType<Light>())
        {
            if (!l.enabled || l.intensity <= 0f)
            {
                continue;
            }
            if (l.type == LightType.Directional)
            {
                sum += l.intensity;
            }
            else if (l.range > 0f)
            {
                sum += l.intensity * Mathf.Clamp01(1f - Vector3.Distance(pos, l.transform.position) / l.range);
            }
        }
        bright = Mathf.Clamp01(sum);
    }
}
