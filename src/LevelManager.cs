/*
 * Carries out a fork choice as a coroutine. A regular choice teleports the player to the chosen
 * option point, and a turn choice spins the player 180 degrees over one second. Afterwards a wrong
 * choice shows the screamer and does not give control back, while a correct one re-enables it.
 */
using UnityEngine;
using System.Collections;

public class LevelManager : MonoBehaviour
{
    public SimpleFirstPersonController playerController;

    public void HandleChoice(ForkTrigger fork, int chosenIndex, bool correct, Sprite sprite, AudioClip sound)
    {
        StartCoroutine(HandleChoiceRoutine(fork, chosenIndex, correct, sprite, sound));
    }

    private IEnumerator HandleChoiceRoutine(ForkTrigger fork, int chosenIndex, bool correct, Sprite sprite, AudioClip sound)
    {
        // Indices outside optionPoints, such as the extra option's, end the routine here, and
        // control stays disabled.
        if (chosenIndex < 0 || chosenIndex >= fork.optionPoints.Length)
        {
            yield break;
        }

        Transform target = fork.optionPoints[chosenIndex];

        CharacterController cc = playerController.GetComponent<CharacterController>();

        if (cc != null)
        {
            // The CharacterController is switched off during the move so it does not undo the
            // direct transform change.
            cc.enabled = false;
        }

        playerController.transform.position = target.position;
        playerController.transform.forward = target.forward;

        if (cc != null)
        {
            cc.enabled = true;
        }

        if (!correct)
        {
            ScreamerUI.Instance.ShowScreamer(sprite, sound);
            yield break;
        }

        playerController.EnableControl();
    }

    public void HandleTurnAroundChoice(ForkTrigger fork, int index, bool correct, Sprite sprite, AudioClip sound)
    {
        StartCoroutine(TurnAroundRoutine(correct, sprite, sound));
    }

    private IEnumerator TurnAroundRoutine(bool correct, Sprite sprite, AudioClip sound)
    {
        playerController.DisableControl();

        float t = 0f;
        float duration = 1f;

        Quaternion startRot = playerController.transform.rotation;
        Quaternion endRot = startRot * Quaternion.Euler(0f, 180f, 0f);

        while (t < duration)
        {
            t += Time.deltaTime;

            // Slerp clamps its factor, so the last frame, where t may pass 1, lands on exactly 180
            // degrees. At t of 0.5 the player has turned 90 degrees.
            playerController.transform.rotation =
                Quaternion.Slerp(startRot, endRot, t / duration);

            yield return null;
        }

        if (!correct)
        {
            ScreamerUI.Instance.ShowScreamer(sprite, sound);
            yield break;
        }

        playerController.EnableControl();
    }
}
