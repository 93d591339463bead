/*
 * Escape toggles pause. Pausing sets timeScale to 0, shows the menu, disables control and frees
 * the cursor, and resuming reverses each of those steps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class PauseManager : MonoBehaviour
{
    public GameObject pauseMenu;
    public SimpleFirstPersonController player;

    private bool paused = false;

    void Update()
    {
        if (Keyboard.current.escapeKey.wasPressedThisFrame)
        {
            if (paused)
            {
                ResumeGame();
            }
            else {
                PauseGame();
            }
        }
    }

    public void PauseGame()
    {
        paused = true;

        // With timeScale at 0, Time.deltaTime is 0, so the deltaTime-driven fades and rotations
        // elsewhere stall until the game resumes.
        Time.timeScale = 0f;

        pauseMenu.SetActive(true);

        player.DisableControl();

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void ResumeGame()
    {
        paused = false;

        Time.timeScale = 1f;

        pauseMenu.SetActive(false);

        player.EnableControl();

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void ExitToMenu()
    {
        // timeScale is global and outlives the scene load, so it is reset before loading;
        // otherwise the menu would start frozen.
        Time.timeScale = 1f;

        SceneManager.LoadScene("MainScene");
    }
    public void DebugTest()
    {
        Debug.Log("Кнопка нажалась");
    }
}
