// Stand-in for the AnimatedTextureUVs script (scrolls a material's texture; only its object is used).
using UnityEngine;

public class AnimatedTextureUVs : MonoBehaviour
{
}
