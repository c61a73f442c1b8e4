/*
 * Thrown meat that plays a hit sound on fast impacts. After 3 seconds with no new collision it
 * turns on a range sensor, and DetectedDogs tells each detected dog about the meat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SensorToolkit;

public class Dog_Meat : MonoBehaviour
{
    public float durability = 100;
    public AudioSource source;
    public AudioClip hit_clip;
    Rigidbody thisRigid;
    public RangeSensor range_sensor;
    float groundedTimer;
    bool enabledSensor;
    void Start()
    {
        thisRigid = gameObject.GetComponent<Rigidbody>();
    }
    bool canMakeSound = true;
    public IEnumerator MakeSound()
    {
        // Rate-limits the hit sound to at most one start per 0.05 s. Each hit gets a pitch between
        // 0.9 and 1.1.
        canMakeSound = false;
        source.pitch = Random.Range(0.9f, 1.1f);
        source.PlayOneShot(hit_clip);
        yield return new WaitForSeconds(0.05f);
        canMakeSound = true;
        yield break;
    }

    public void DetectedDogs()
    {
        for (int i = 0; i < range_sensor.DetectedObjects.Count; i++)
        {
            // DogSmellMeat is called only on detected objects whose AI component marks them as
            // dogs.
            if(range_sensor.DetectedObjects[i].GetComponent<AI>().isDog)
            {
                range_sensor.DetectedObjects[i].GetComponent<AI>().DogSmellMeat(this);
            }
        }
    }
    
    void OnCollisionEnter(Collision collision)
    {
        // Each collision restarts the 3-second countdown, so the sensor waits until the meat has
        // had no new collision for that long.
        groundedTimer = 0;
        // Only impacts faster than 2 units per second make a sound.
        if(thisRigid.velocity.magnitude > 2)
        {
            if (canMakeSound)
            {
                StartCoroutine(MakeSound());
            }
        }
    }
    void Update()
    {
        if(!enabledSensor)
        {
            groundedTimer += Time.deltaTime;
            // Once enabled, the sensor is never disabled here, and the timer stops counting.
            if(groundedTimer > 3)
            {
                range_sensor.gameObject.SetActive(true);
                enabledSensor = true;
            }
        }
    }
}
