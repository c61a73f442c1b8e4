/*
 * Runs the cable wiring puzzle. A random sequence of hole indices is drawn into holeNumbers, and
 * each pick passed to AddNew is compared with the next entry. After three picks, ResetGame either
 * unlocks the car through car_wheel or slides the cables back and draws a new sequence. A right
 * click, allowed only before the first pick, redraws the sequence and reveals it with sparks over
 * each hole in order. The resetting and createSparks flags mark these busy phases for the outer
 * controller.
 */
using System.Collections;
using UnityEngine;

public class CablesMinigame : MonoBehaviour
{
    public int holeNrPrevious = -1;
    public int holeNrPrevious2 = -1;
    public int currentHole;
    public int[] holeNumbers;
    public Transform[] cables;

    public bool resetting;
    public bool goingBackToPlace;

    public HighlightHole[] holeScripts;

    public bool createSparks;
    int successCount;
    int randNr;

    public GameObject sparkObj;

    public SteeringWheel car_wheel;

    void OnEnable()
    {
        ResetHoleNumbers();
    }


    public void ResetHoleNumbers()
    {
        StartCoroutine(ResetNumbers(false)); ;
    }

    /// <summary>
    /// A draw is kept only if it differs from holeNrPrevious and holeNrPrevious2, which are
    /// reloaded from the first two slots after each kept draw. Otherwise i steps back and that slot
    /// is drawn again after 0.1 s. holeNumbers needs at least two entries.
    /// </summary>
    public IEnumerator ResetNumbers(bool createSparks1)
    {
        currentHole = 0;
        resetting = true;
        holeNrPrevious = -1;
        holeNrPrevious2 = -1;
        successCount = 0;
        for (int i = 0; i < holeNumbers.Length; i++)
        {
            randNr = Random.Range(0, holeScripts.Length);
            if (randNr != holeNrPrevious && randNr != holeNrPrevious2)
            {
                holeNumbers[i] = randNr;
                holeNrPrevious = holeNumbers[0];
                holeNrPrevious2 = holeNumbers[1];
            }
            else
            {
                randNr = Random.Range(0, holeScripts.Length);
                i--;
                yield return new WaitForSeconds(0.1f);
            }

        }

        if (createSparks1)
        {
            Spark();
        }

        resetting = false;
    }

    public void CreateSparks()
    {
        if (!createSparks && currentHole == 0)
        {
            StartCoroutine(ResetNumbers(true));
        }


    }

    public void Spark()
    {
        StartCoroutine(SparkCreate());
    }

    public IEnumerator SparkCreate()
    {
        // The flag blocks overlapping spark runs; sparks appear 0.2 s apart, one per sequence
        // entry.
        if (!createSparks)
        {
            createSparks = true;
            for (int i = 0; i < holeNumbers.Length; i++)
            {
                GameObject newSpark;
                newSpark = Instantiate(sparkObj, holeScripts[holeNumbers[i]].transform.position, Quaternion.identity);
                newSpark.transform.rotation = Quaternion.Euler(-90, 0, 0);
                newSpark.SetActive(true);
                yield return new WaitForSeconds(0.2f);

            }
            createSparks = false;
        }
    }

    void Update()
    {
        if (goingBackToPlace)
        {
            cables[0].position += new Vector3(0, Time.deltaTime, 0);
            cables[1].position += new Vector3(0, Time.deltaTime, 0);
            cables[2].position += new Vector3(0, Time.deltaTime, 0);
        }

        if (Input.GetMouseButtonDown(1))
        {
            CreateSparks();
        }
    }

    public void Reset1()
    {
        StartCoroutine(ResetGame());

    }

    public IEnumerator ResetGame()
    {
        // successCount reaches 3 only when all three picks matched the sequence.
        if (successCount >= 3)
        {
            Debug.Log("SUCCESS");
            resetting = true;
            yield return new WaitForSeconds(1f);
            car_wheel.Unlock_And_Run_Car();

        }
        else
        {
            resetting = true;
            yield return new WaitForSeconds(1f);
            // While this is set, Update raises each of the three cables by one unit per second
            // during the one-second wait.
            goingBackToPlace = true;
            foreach (var item in holeScripts)
            {
                item.goingToHole = false;
            }
            yield return new WaitForSeconds(1f);
            ResetHoleNumbers();
            currentHole = 0;
            goingBackToPlace = false;
        }

    }

    public void AddNew(int holeSelected)
    {
        if (holeSelected == holeNumbers[currentHole])
        {
            Debug.Log("GOOD");
            currentHole++;
            successCount++;
        }
        else
        {
            currentHole++;
            Debug.Log("BAD");
        }

        // The round ends after three picks whether they were right or wrong.
        if (currentHole >= 3)
        {
            Reset1();
        }
    }
}
