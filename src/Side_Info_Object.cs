/*
 * Displays one side notice by copying the given header, description and sprite into its text and
 * image fields when NewSideInfo is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Side_Info_Object : MonoBehaviour
{
    public Text headerTxt;
    public Text descTxt;

    public Image headerImage;

    private void Start()
    {

    }

    public void NewSideInfo(string header_text, string desc_text, Sprite imagee)
    {
        headerTxt.text = header_text;
        descTxt.text = desc_text;
        headerImage.sprite = imagee;
    }
}
