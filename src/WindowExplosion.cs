/*
 * On Start, pushes nearby rigidbodies and turns this object's mesh colliders off. WindowCollision
 * turns them back on after 0.4 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowExplosion : MonoBehaviour
{
    public MeshCollider[] Colliders;

    void Start()
    {
        RigidbodiesInteract();
        foreach (var hh in Colliders)
        {
            hh.enabled = false;
        }
        
        StartCoroutine(WindowCollision());
    }

    public IEnumerator WindowCollision()
    {
        yield return new WaitForSeconds(0.4f);
        
        foreach (var hh in Colliders)
        {
            hh.enabled = true;
        }
    }

    public void RigidbodiesInteract()
    {
        // Every rigidbody whose collider lies within 1.5 units gets an explosion force of 100 with
        // a radius of 2, centred on this object.
        Collider[] collidersHit = Physics.OverlapSphere(transform.position, 1.5f);
        foreach (Collider hit in collidersHit)
        {
            Rigidbody rb = hit.GetComponent<Rigidbody>();

            if (rb != null)
            {
                rb.AddExplosionForce(100f, transform.position, 2f);
            }
        }
    }
    
}
