/*
 * Switches an object from its intact to its destroyed state, once. The first call to Destroy_Thing
 * removes its box and mesh colliders and spawns an optional dust effect at its position. It then
 * turns on every destroyed-state object, optionally unparenting each one, and can report a mission
 * completion through a Mission_Item on the same object. Last, it hides the intact objects.
 */
using DitzelGames.FastIK;
using BrisaRio.InputManager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DestroyObject : MonoBehaviour
{
    public GameObject[] normal_objects;
    public GameObject[] destroyed_objects;

    public GameObject dust_spawn;

    public bool detach_destroyed;

    /// <summary>
    /// Latches on the first call, so repeated calls do nothing.
    /// </summary>
    bool destroyed;

    public bool activate_mission_completion;

    void Start()
    {
        
    }

    public void Destroy_Thing()
    {
        if (!destroyed)
        {
            destroyed = true;

            if (GetComponent<BoxCollider>())
            {
                Destroy(GetComponent<BoxCollider>()); // removes collider
            }

            if (GetComponent<MeshCollider>())
            {
                Destroy(GetComponent<MeshCollider>()); // removes collider
            }

            if (dust_spawn != null)
            {
                Instantiate(dust_spawn, transform.position, Quaternion.identity);
            }

            for (int i = 0; i < destroyed_objects.Length; i++)
            {
                destroyed_objects[i].SetActive(true);

                // Unparenting means later changes to this object's transform or hierarchy no
                // longer carry over to the debris.
                if(detach_destroyed)
                {
                    destroyed_objects[i].transform.parent = null;
                }
            }

            // When this flag is set, a Mission_Item component must be on this same object.
            if (activate_mission_completion)
            {
                GetComponent<Mission_Item>().Mission_Complete();
            }

            for (int i = 0; i < normal_objects.Length; i++)
            {
                normal_objects[i].SetActive(false);
            }
        }
    }
}
