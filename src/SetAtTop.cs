using UnityEngine;

public class SetAtTop : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Moving to the last sibling draws this UI element above its siblings each time it is shown.
    /// </summary>
    private void OnEnable()
    {
        SetTop();
    }

    public void SetTop()
    {
        transform.SetAsLastSibling();
    }
}
