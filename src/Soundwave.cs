/*
 * Scrolls the soundwave material's texture horizontally, one full cycle per second, by wrapping
 * the offset back to 0 when it reaches 1.
 */
using UnityEngine;

public class Soundwave : MonoBehaviour
{

    public Material soundwave_mat;
    public PlayerMotorBehavior PMB;

    float offset;
    public AudioSource step_source;

    void Start()
    {

    }

    void Update()
    {
        offset += Time.deltaTime;
        if(offset >= 1)
        {
            offset = 0;
        }
          soundwave_mat.mainTextureOffset = new Vector2(offset, 0);

    }
}
