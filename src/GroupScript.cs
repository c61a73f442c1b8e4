using UnityEngine;
using UnityEngine.UI;

public class GroupScript : MonoBehaviour
{
    public Text valueTxt;

    public int groupValue;
    // Start is called before the first frame update
    void Start()
    {
        // Written once at Start. Later changes to groupValue do not update the label.
        valueTxt.text = groupValue.ToString() + "$";
    }

}
