/*
 * Moves the attached object each frame along its right and forward directions by two named axis
 * values from InputController, scaled by speed and frame time, and loads the first scene in the
 * build list when Escape is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


namespace BrisaRio.InputManager
{
    public class ExamplePlayer : MonoBehaviour
    {

        [SerializeField]
        private float speed = 2.5f;


        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SceneManager.LoadScene(0);
            }

            float moveSide = InputController.GetAnyAxisActionValue("Move Side");
            float moveAlong = InputController.GetAnyAxisActionValue("Move Along");
            
            transform.position += transform.right * (moveSide * speed * Time.deltaTime);
            transform.position += transform.forward * (moveAlong * speed * Time.deltaTime);
        }
    }
}
