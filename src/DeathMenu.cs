/*
 * Sets the static restart flag and then reloads the active scene, so MainMenuManager skips its
 * menu on the fresh load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathMenu : MonoBehaviour
{
    public void RestartGame()
    {
        RestartManager.restart = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
