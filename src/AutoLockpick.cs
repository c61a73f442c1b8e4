/*
 * Turns an object from 0 to 90 degrees about Y each time the component is enabled, then tells the
 * player script to end auto-picking.
 */
using UnityEngine;

public class AutoLockpick : MonoBehaviour
{
    public GameObject ToRotate;
    float rotY;
    bool isDone;
    PlayerScript PS;

    private void OnEnable()
    {
        isDone = false;
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        ToRotate.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    void Update()
    {
        if (isDone == false)
        {
            // At 20 degrees a second the full quarter turn takes about 4.5 seconds.
            rotY += Time.deltaTime * 20;
            ToRotate.transform.localRotation = Quaternion.Euler(0, rotY, 0);
            if (rotY >= 90)
            {
                isDone = true;
                // rotY goes back to zero here while the visible rotation is reset in OnEnable, so
                // the next enable starts from zero.
                rotY = 0;
                PS.AutoPickDisable();
            }
        }
    }
}
