using UnityEngine;

public class BlackBay_Categories : MonoBehaviour
{
    public BlackBay_Button[] allButtons;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Deselects every tab; call before IsSelected on the new one so only one category stays
    /// visible.
    /// </summary>
    public void CloseAll()
    {
        foreach (BlackBay_Button item in allButtons)
        {
            item.IsOff();
        }
    }
}
