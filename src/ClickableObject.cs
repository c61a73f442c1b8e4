/*
 * Forwards pointer clicks on this object to the Number_Button on the same GameObject: a left click
 * calls Clicked(0), a right click Clicked(1), and a middle click only writes a log line.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickableObject : MonoBehaviour, IPointerClickHandler
{
    public Number_Button number_button;

    public void Start()
    {
    number_button = this.gameObject.GetComponent<Number_Button>();
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            number_button.Clicked(0);
        }
        else if (eventData.button == PointerEventData.InputButton.Middle)
        {
            Debug.Log("Middle click");
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            number_button.Clicked(1);
        }
    }
}
