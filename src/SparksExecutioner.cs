/*
 * Destroys its own GameObject Lifetime seconds after Start, through a delayed Invoke of Kill.
 */
using UnityEngine;

public class SparksExecutioner : MonoBehaviour
{
    public float Lifetime = 1.0f;
    
    void Start()
    {
        Invoke("Kill", Lifetime);
    }

    void Kill()
    {
        Object.Destroy(gameObject);
    }
}
