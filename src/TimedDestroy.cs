/*
 * Destroys its GameObject a set number of seconds after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimedDestroy : MonoBehaviour
{
    public float destroy;

    void Start()
    {
        StartCoroutine(DestroyIt());
    }

    public IEnumerator DestroyIt() {
        // Scaled time, so the countdown stops while timeScale is 0.
        yield return new WaitForSeconds(destroy);
        Destroy(this.gameObject);
    }
}
