// Stand-in for the UGUI MiniMap asset: the minimap's camera height, icon scale and followed target, and each
// item's icon colour and size.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public float DefaultHeight = 30f;
    public float IconMultiplier = 1f;
    public GameObject m_Target;

    public void SetTarget(GameObject target) { m_Target = target; }
}

public class bl_MiniMapItem : MonoBehaviour
{
    public Color IconColor = Color.white;
    public float Size = 20f;
}
