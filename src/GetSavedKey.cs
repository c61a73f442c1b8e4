/*
 * Shows the current binding of the Rewired action named Keyname for player 0. On each enable it
 * waits 0.5 s, then either shows a mouse-button icon or a keyboard object with the element's name,
 * or shows one fixed controller sprite when the is_Xbox_controller flag, read from the object
 * tagged GameManager, is set. Update regenerates the display once play resumes after timeScale has
 * dropped below 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class GetSavedKey : MonoBehaviour
{
    public Text keyText;
    public string Keyname;

    public GameObject KeyboardObject;
    public GameObject LeftMouseButton;
    public GameObject RightMouseButton;
    public GameObject MiddleMouseButton;

    public Image xboxImage;
    public Sprite xboxButton;

    GameManager GM;
    bool refresh;

    public IEnumerator generate_delay()
    {
        // WaitForSeconds counts scaled time, so while timeScale is 0 this does not finish until
        // time runs again.
        yield return new WaitForSeconds(0.5f);
        GenerateUIForKeys();
    }

    void GenerateUIForKeys()
    {
        if (KeyboardObject == null)
            return;

        Player rewiredPlayer = ReInput.players.GetPlayer(0);
        if (!GM.is_Xbox_controller)
        {
            // For keyboard actions
            string first_key = rewiredPlayer.controllers.maps.GetFirstElementMapWithAction(Keyname, true)?.elementIdentifierName ?? string.Empty;
            // Every icon is hidden first, so exactly one is left visible below. With no binding,
            // first_key is empty, which falls to the keyboard branch and shows blank text.
            KeyboardObject.SetActive(false);
            LeftMouseButton.SetActive(false);
            RightMouseButton.SetActive(false);
            MiddleMouseButton.SetActive(false);
            xboxImage.gameObject.SetActive(false);
            // These compare against the element identifier names that Rewired reports for mouse
            // buttons.
            if (first_key == "Left Mouse Button")
            {
                LeftMouseButton.SetActive(true);
            }
            else if (first_key == "Right Mouse Button")
            {
                RightMouseButton.SetActive(true);
            }
            else if (first_key == "Mouse Button 3")
            {
                MiddleMouseButton.SetActive(true);
            }
            else
            {
                KeyboardObject.SetActive(true);
            }
            keyText.text = first_key;
        }
        else
        {
            LeftMouseButton.SetActive(false);
            RightMouseButton.SetActive(false);
            KeyboardObject.SetActive(false);
            MiddleMouseButton.SetActive(false);
            xboxImage.sprite = xboxButton;
            xboxImage.gameObject.SetActive(true);
        }

        // Forces the layout to resize to the newly active child in this same frame rather than at
        // the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(gameObject.GetComponent<RectTransform>());
    }

    void Update()
    {
        // Any frame with timeScale below 1 sets the flag. The first frame back at 1 or more
        // rebuilds the display from the bindings as they are then.
        if (Time.timeScale < 1)
        {
            refresh = true;
            return;
        }
        if (refresh)
        {
            refresh = false;
            GenerateUIForKeys();
        }
    }

    private void OnEnable()
    {
        // Looked up on every enable, before the delayed coroutine reads it.
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        StartCoroutine(generate_delay());
    }
}
