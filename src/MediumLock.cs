/*
 * Marks a lock that starts one of two lockpicking minigames. The spawner-based one receives the
 * doors, tutorial flag and lockpick; the B master receives this lock itself. Start finds both
 * masters by tag and rolls a target rotation range 28 units wide.
 */
using UnityEngine;

public class MediumLock : MonoBehaviour
{
    public Medium_Lock_Spawner MLM;

    public bool isDifferentLock;
    public MediumLockBMaster MLMV2;

    public GameObject tutorial_object;

    [HideInInspector]
    public float rotMin, rotMax;

    void Start()
    {
        MLM = GameObject.FindGameObjectWithTag("MediumLockpickMaster").GetComponent<Medium_Lock_Spawner>();
        MLMV2 = GameObject.FindGameObjectWithTag("MediumLockpickBMaster").GetComponent<MediumLockBMaster>();

        // Integer Random.Range excludes its upper bound, so rotMin is a whole number from -48 to
        // 19 and rotMax runs from -20 to 47.
        rotMin = Random.Range(-48, 20);
        rotMax = rotMin + 28f;
    }

    public void BeginLockpicking(Door[] door, bool isTut, Lockpick lockpickScript)
    {
        if (!isDifferentLock)
        {
            MLM.Spawn_New(door, isTut, lockpickScript);
        }
        else
        {
            MLMV2.BeginMinigame(this);
        }
    }
}
