/*
 * Half a second after each enable, toggles any vertical or horizontal layout group off and on so
 * Unity recomputes the child positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Refresh_Controls_Position : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(Refresh());
    }

    public IEnumerator Refresh()
    {
        // WaitForSeconds uses scaled time, so this wait does not end while Time.timeScale is 0.
        yield return new WaitForSeconds(0.5f);

        if (gameObject.GetComponent<UnityEngine.UI.VerticalLayoutGroup>())
        {
            gameObject.GetComponent<UnityEngine.UI.VerticalLayoutGroup>().enabled = false;
            gameObject.GetComponent<UnityEngine.UI.VerticalLayoutGroup>().enabled = true;
        }

        if (gameObject.GetComponent<UnityEngine.UI.HorizontalLayoutGroup>())
        {
            gameObject.GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().enabled = false;
            gameObject.GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().enabled = true;
        }
    }
}
