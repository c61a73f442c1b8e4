/*
 * Stretches itself over its parent and registers with GameManagerPuzzle.instance. It gathers every
 * dialog, then hides itself. SetActiveDialog relies on Start having filled the dialog list.
 */
using UnityEngine;

public class GenericDialog : MonoBehaviour
{
    private GameObject[] dialogs;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);

        // FindGameObjectsWithTag returns only active objects, so dialogs that are inactive at
        // Start never enter the list.
        dialogs = GameObject.FindGameObjectsWithTag("dialog");
        GameManagerPuzzle.instance.genericDialog = this.gameObject;
        gameObject.SetActive(false);
    }

    public void SetActiveDialog(string dialogName)
    {
        for (int i = 0; i < dialogs.Length; i++)
        {
            // If several dialogs share the name, all of them are shown; if none matches, every
            // dialog is hidden.
            if(dialogs[i].name == dialogName)
            {
                dialogs[i].SetActive(true);
            }
            else
            {
                dialogs[i].SetActive(false);
            }
        }
    }
}
