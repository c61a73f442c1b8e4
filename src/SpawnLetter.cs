/*
 * Keeps spawning copies of one of two prefab objects at one of four fixed rows under a shared
 * parent. OnEnable starts the SpawnLetters coroutine. After a short wait it places the copy and
 * then calls CallAgain, which starts the next coroutine, so the chain never ends by itself.
 * SpawnedObjects records every copy so ClearAll can destroy them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnLetter : MonoBehaviour
{
    public GameObject[] letter_S;

    public Transform Parent;

    bool spawningLetters;

    public int locationSpawn;

    /// <summary>
    /// Every instantiated copy is added here, and ClearAll destroys them and then empties the list.
    /// </summary>
    public List<GameObject> SpawnedObjects;

    private void OnEnable()
    {
        CallAgain();
    }

    public void CallAgain()
    {
        StartCoroutine(SpawnLetters());
    }

    public void ClearAll()
    {
        foreach (GameObject s in SpawnedObjects)
        {
            Destroy(s);
        }
        SpawnedObjects.Clear();
    }


    public IEnumerator SpawnLetters()
    {
        yield return new WaitForSeconds(Random.Range(0.25f, 0.3f));

        // The integer Random.Range excludes its maximum, so this gives 0 to 3, one of four rows at
        // x 300 spaced 50 units apart (y 40, -10, -60, -110).
        locationSpawn = Random.Range(0, 4);
        if (locationSpawn == 0)
        {
            this.transform.localPosition =new Vector3(300, 40, 0); 
        }

        if (locationSpawn == 1)
        {
            this.transform.localPosition = new Vector3(300, -10, 0);
        }

        if (locationSpawn == 2)
        {
            this.transform.localPosition = new Vector3(300, -60, 0);
        }

        if (locationSpawn == 3)
        {
            this.transform.localPosition = new Vector3(300, -110, 0);
        }

        // Yields only 0 or 1, so letter_S must hold at least two prefabs and any later entries are
        // never picked.
        int spawnedLetter = Random.Range(0, 2);

        GameObject newLetter = Instantiate(letter_S[spawnedLetter], this.transform.localPosition, Quaternion.identity);

        newLetter.transform.parent = Parent;
        // Reassigned after parenting so the copy sits at the spawner's local coordinates inside
        // Parent, not at the world point Instantiate used.
        newLetter.transform.localPosition = this.transform.localPosition;
        newLetter.SetActive(true);
        SpawnedObjects.Add(newLetter);

        CallAgain();

    }
}
