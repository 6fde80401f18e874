/*
 * Holds menu button handlers: three load scenes by name and one quits. LoadScene needs each named
 * scene in the build settings, and Quit has no effect in the editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour
{
        public void StartGame()
        {
            SceneManager.LoadScene("k-deer_scene");
        } 

        public void BackToStart()
        {
            SceneManager.LoadScene("Start");
        }

        public void QuitGame()
        {
            Application.Quit();
        }

        public void Credits()
        {
            SceneManager.LoadScene("Credits");
        }

}
