/*
 * When the tagged player enters, disables its first-person control if it has one and activates the
 * game-over panel.
 */
using UnityEngine;

public class GameOverTrigger : MonoBehaviour
{
    public GameObject gameOverPanel;

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        SimpleFirstPersonController controller = other.GetComponent<SimpleFirstPersonController>();
        if (controller != null)
        {
            controller.DisableControl();
        }

        gameOverPanel.SetActive(true);
    }
}
