// Stand-in for the Ultimate Radial Menu asset: a ring of buttons that can be shown and hidden; while shown, the
// input's direction from the menu's centre picks the current button and a click runs that button's event.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Serializable]
public class UltimateRadialButton
{
    public string name;
    public bool buttonDisabled;
    public Image icon;
    public UnityEvent unityEvent = new UnityEvent();
}

public class UltimateRadialMenu : MonoBehaviour
{
    /// <summary>The buttons clockwise from the top.</summary>
    public List<UltimateRadialButton> UltimateRadialButtonList = new List<UltimateRadialButton>();

    public bool RadialMenuActive { get; private set; }

    /// <summary>The button the input points at, -1 for none (centre, a disabled button, menu hidden).</summary>
    public int CurrentButtonIndex { get; private set; } = -1;

    public int menuButtonCount { get { return UltimateRadialButtonList.Count; } }

    public UltimateRadialButton GetUltimateRadialButton(int buttonIndex) { return UltimateRadialButtonList[buttonIndex]; }

    public void EnableRadialMenu() { RadialMenuActive = true; }

    public void DisableRadialMenu()
    {
        RadialMenuActive = false;
        CurrentButtonIndex = -1;
    }

    /// <summary>Redraws the buttons' sprites after their states changed; nothing is drawn here.</summary>
    public void UpdateSprites() { }

    void Update()
    {
        if (!RadialMenuActive || menuButtonCount == 0) return;
        Vector2 direction = Input.mousePosition - transform.position;
        int index = -1;
        if (direction.sqrMagnitude > 0f)
        {
            float step = 360f / menuButtonCount;
            float angle = Mathf.Repeat(Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg + step / 2f, 360f);
            index = Mathf.FloorToInt(angle / step) % menuButtonCount;
            if (UltimateRadialButtonList[index].buttonDisabled) index = -1;
        }
        CurrentButtonIndex = index;
        if (index >= 0 && Input.GetMouseButtonDown(0)) UltimateRadialButtonList[index].unityEvent.Invoke();
    }
}
