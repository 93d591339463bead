/*
 * When the tagged player enters, remembers the clip MusicManager holds and switches to a random
 * variant. On exit with revertOnExit set, it restores that clip if there was one and re-arms the
 * trigger.
 */
using UnityEngine;

public class MusicTrigger : MonoBehaviour
{
    [Header("Possible Tracks (random)")]
    public AudioClip[] musicVariants;

    [Header("Revert to previous music when leaving trigger?")]
    public bool revertOnExit = true;

    private AudioClip previousTrack;
    private bool triggered = false;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        if (triggered)
        {
            return;
        }
        // This is set before the empty check, so an empty list warns only once. Without
        // revertOnExit the trigger never re-arms.
        triggered = true;

        if (musicVariants.Length == 0)
        {
            Debug.LogWarning("MusicTrigger: no audio clips assigned!");
            return;
        }

        previousTrack = MusicManager.Instance.GetComponent<AudioSource>().clip;

        // The int overload excludes the upper bound, giving 0 to Length minus 1. With three clips,
        // that is 0, 1 or 2.
        int randomIndex = Random.Range(0, musicVariants.Length);
        AudioClip randomClip = musicVariants[randomIndex];

        MusicManager.Instance.PlayMusic(randomClip);
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        if (!revertOnExit)
        {
            return;
        }

        if (previousTrack != null)
        {
            MusicManager.Instance.PlayMusic(previousTrack);
        }

        triggered = false;
    }
}
