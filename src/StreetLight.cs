/*
 * Swaps this light for its destroyed version when something hits it harder than a small relative
 * speed.
 */
using UnityEngine;

public class StreetLight : MonoBehaviour
{
    public GameObject destroyedObj;

    void Start()
    {
        
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.relativeVelocity.magnitude > 3)
        {
           

            // Detached first, so deactivating this object does not also hide the destroyed version
            // if it was a child.
            destroyedObj.transform.parent = null;
            destroyedObj.gameObject.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }
}
