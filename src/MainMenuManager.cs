/*
 * Runs the menu at scene start. Normally the player is frozen and faced to startRotation, and the
 * cursor is freed until StartGame is called. StartGame, or a load with the restart flag set, hides
 * the menu and turns the player from startRotation to endRotation over rotateDuration. It then
 * enables control and locks the cursor.
 */
using UnityEngine;
using System.Collections;

public class MainMenuManager : MonoBehaviour
{
    [Header("UI")]
    public GameObject menuPanel;

    [Header("Player")]
    public SimpleFirstPersonController player;
    public Transform cameraTransform;

    [Header("Rotation")]
    public float rotateDuration = 1.5f;
    public Vector3 startRotation = new Vector3(0f, 0f, 0f);
    public Vector3 endRotation = new Vector3(0f, 180f, 0f);

    private bool isRotating = false;

    void Start()
    {
        if (RestartManager.restart)
        {
            // The flag is cleared at once, so a later ordinary load of this scene shows the menu
            // again.
            RestartManager.restart = false;

            menuPanel.SetActive(false);

            player.DisableControl();

            StartCoroutine(StartGameRoutine());
            return;
        }

        player.DisableControl();

        player.transform.rotation = Quaternion.Euler(startRotation);
        cameraTransform.localRotation = Quaternion.identity;

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    public void StartGame()
    {
        StartCoroutine(StartGameRoutine());
    }

    IEnumerator StartGameRoutine()
    {
        if (menuPanel != null)
        {
            menuPanel.SetActive(false);

            yield return RotateCameraSmooth();
        }

        player.EnableControl();
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    IEnumerator RotateCameraSmooth()
    {
        isRotating = true;

        float t = 0f;

        Quaternion startRot = Quaternion.Euler(startRotation);
        Quaternion endRot = Quaternion.Euler(endRotation);

        while (t < rotateDuration)
        {
            t += Time.deltaTime;
            // Clamp01 keeps the last frame on the end rotation. With 1.5 seconds, t of 0.75 gives
            // p of 0.5, halfway between the two rotations.
            float p = Mathf.Clamp01(t / rotateDuration);

            player.transform.rotation = Quaternion.Slerp(startRot, endRot, p);
            yield return null;
        }

        isRotating = false;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
