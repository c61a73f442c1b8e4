/*
 * Serializable record for one tutorial entry: a name, a description, an image, and a tutorial_pref
 * string hidden from the Inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;
[System.Serializable]
public class Tutorial_Object
{
    [SerializeField] public string tutorial_name;
    [SerializeField] public string tutorial_desc;
    [SerializeField] public Sprite tutorial_image;
    [HideInInspector] public string tutorial_pref;
}
