/*
 * Serializable data holder for one side notice, holding a header string, a description string and
 * a sprite; the constructor sets all three in one step.
 */
using UnityEngine;
using System.Collections; // FOR COROUTINES
using UnityEngine.UI; // FOR UISTUFFS

[System.Serializable]
public class Side_Info_Instance
{
    [SerializeField] public string header_name;
    [SerializeField] public string desc_name;
    [SerializeField] public Sprite image;

    public Side_Info_Instance(string headername, string descname, Sprite imag)
    {
        header_name = headername;
        desc_name = descname;
        image = imag;

    }
}
