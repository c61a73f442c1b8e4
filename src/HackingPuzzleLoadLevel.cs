/*
 * Builds the hacking puzzle from values saved through SPrefs. It activates the electronic object
 * at the saved item index and one random puzzle from the easy list for difficulty 0 or the medium
 * list for 1; other difficulty values activate no puzzle. PuzzleManager is activated last, after
 * its puzzle is live.
 */
using UnityEngine;

using Rewired;
using System;

public class HackingPuzzleLoadLevel : MonoBehaviour
{
    public GameObject PuzzleManager;

    public GameObject[] puzzlesEasy;
    public GameObject[] puzzlesMedium;
    public GameObject[] electronic_objects;

    // Start is called before the first frame update
    void Start()
    {
        electronic_objects[SPrefs.GetInt("Hacking_Puzzle_Item")].SetActive(true);




        if (SPrefs.GetInt("HackingDifficulty") == 0)
        {
            // The integer Random.Range excludes its maximum, so every index in the array can be
            // picked.
            int random = UnityEngine.Random.Range(0, puzzlesEasy.Length);
            puzzlesEasy[random].SetActive(true);
        }
        if (SPrefs.GetInt("HackingDifficulty") == 1)
        {
            int random = UnityEngine.Random.Range(0, puzzlesMedium.Length);
            puzzlesMedium[random].SetActive(true);
        }

        PuzzleManager.SetActive(true);
    }
}
