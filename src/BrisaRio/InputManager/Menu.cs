/*
 * Exposes a public method that replaces the current scene with the scene named Example.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


namespace BrisaRio.InputManager
{
    public class Menu : MonoBehaviour
    {
        public void LoadNextScene()
        {
            SceneManager.LoadScene("Example");
        }
    }
}
