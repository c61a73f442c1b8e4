/*
 * Pushes the Rigidbody of each direct child away from this object's position once at Start. It
 * uses an upward modifier of 3.
 */
using UnityEngine;

public class DamagedAddForce : MonoBehaviour
{
    public float radius = 5.0F;
    public float power = 10.0F;
    void Start()
    {
        Vector3 explosionPos = transform.position;
        foreach (Transform t in transform)
        {

            var rigidb = t.GetComponent<Rigidbody>();
            if (rigidb != null)
                rigidb.AddExplosionForce(power, explosionPos, radius, 3.0F);
        }
    }
}
