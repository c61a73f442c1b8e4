// The hacking puzzle's manager (additive scene "HackingPuzzle"): power flows from the powered tiles through
// every pair of tiles whose path ends meet; when a goal tile carries power the hack is won and the scene closes.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManagerPuzzle : MonoBehaviour
{
    public static GameManagerPuzzle instance;
    public static bool soundEnabled = true;

    public GameObject genericDialog;
    // The end tiles of every puzzle; whichever is active (the puzzle picked) is the goal.
    public RotatePath[] goalTiles;
    // Two path ends closer than this (world units) are joined.
    public float linkDistance = 1f;
    public string winDialogName = "Win";
    // Seconds the win dialog shows before the puzzle closes.
    public float winDelay = 1.5f;

    PlayerScript PS;
    bool solved;
    int poweredCount;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    void Update()
    {
        if (solved)
        {
            return;
        }
        RotatePath[] tiles = FindObjectsOfType<RotatePath>();
        var powered = new List<RotatePath>();
        foreach (RotatePath tile in tiles)
        {
            tile.isOn = tile.isPowered;
            if (tile.isOn)
            {
                powered.Add(tile);
            }
        }
        // Spreads the power tile by tile until nothing new joins.
        for (int i = 0; i < powered.Count; i++)
        {
            foreach (RotatePath tile in tiles)
            {
                if (!tile.isOn && Linked(powered[i], tile))
                {
                    tile.isOn = true;
                    powered.Add(tile);
                }
            }
        }
        if (powered.Count > poweredCount && poweredCount > 0)
        {
            Play(SoundManager.instance != null ? SoundManager.instance.pathCompletedSound : null);
        }
        poweredCount = powered.Count;

        foreach (RotatePath goal in goalTiles)
        {
            if (goal != null && goal.isOn && goal.gameObject.activeInHierarchy)
            {
                StartCoroutine(Win());
                return;
            }
        }
    }

    bool Linked(RotatePath a, RotatePath b)
    {
        foreach (Transform p in a.ColliderObj)
        {
            if (p == null || !p.gameObject.activeInHierarchy)
            {
                continue;
            }
            foreach (Transform q in b.ColliderObj)
            {
                if (q != null && q.gameObject.activeInHierarchy && Vector3.Distance(p.position, q.position) <= linkDistance)
                {
                    return true;
                }
            }
        }
        return false;
    }

    void Play(AudioSource source)
    {
        if (source != null)
        {
            SoundManager.instance.PlaySound(source);
        }
    }

    IEnumerator Win()
    {
        solved = true;
        Play(SoundManager.instance != null ? SoundManager.instance.goalSound : null);
        if (genericDialog != null)
        {
            genericDialog.SetActive(true);
            genericDialog.GetComponent<GenericDialog>().SetActiveDialog(winDialogName);
        }
        yield return new WaitForSecondsRealtime(winDelay);
        PS.Hacking_Complete();
        PS.HackingPuzzleDisable();
    }

    // The quit button: leaves the puzzle without hacking the item.
    public void QuitPuzzle()
    {
        PS.HackingPuzzleDisable();
    }
}
