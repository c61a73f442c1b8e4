// Stand-in for Realistic Hovercraft Controller's RHC_HovercraftCamera: a chase camera that sits distance
// behind and height above its player (the followed vehicle) and looks at it.
using UnityEngine;

public class RHC_HovercraftCamera : MonoBehaviour
{
    public Transform player;
    public float distance = 8f;
    public float height = 3f;

    void LateUpdate()
    {
        if (player == null) return;
        transform.position = player.position - player.forward * distance + Vector3.up * height;
        transform.LookAt(player.position);
    }
}
