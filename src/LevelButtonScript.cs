/*
 * Holds one public sprite field, levelUnlocked, and defines no behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelButtonScript : MonoBehaviour
{
    public Sprite levelUnlocked;
}
