/*
 * A music player that survives scene loads: it keeps the first instance and destroys later copies.
 * Each public call first stops any running fade, so only one fade is active and the next one
 * starts from the current volume.
 */
using System.Collections;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance;

    [Header("Fade Settings")]
    public float fadeDuration = 1.5f;

    private AudioSource audioSource;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        audioSource = GetComponent<AudioSource>();
    }

    public void PlayMusic(AudioClip clip)
    {
        StopAllCoroutines();
        StartCoroutine(FadeToNewClip(clip));
    }

    public void MuteMusic()
    {
        StopAllCoroutines();
        StartCoroutine(FadeVolume(0f));
    }

    public void UnmuteMusic(float targetVolume = 0.5f)
    {
        StopAllCoroutines();
        StartCoroutine(FadeVolume(targetVolume));
    }

    IEnumerator FadeToNewClip(AudioClip newClip)
    {
        if (audioSource.clip == newClip)
        {
            yield break;
        }

        // Fades out, swaps the clip while silent, then fades back in to a fixed 0.5. Requesting
        // the clip already set returns at once with no fade.
        yield return StartCoroutine(FadeVolume(0f));

        audioSource.clip = newClip;
        audioSource.Play();

        yield return StartCoroutine(FadeVolume(0.5f));
    }

    IEnumerator FadeVolume(float target)
    {
        float start = audioSource.volume;

        for (float t = 0; t < fadeDuration; t += Time.deltaTime)
        {
            audioSource.volume = Mathf.Lerp(start, target, t / fadeDuration);
            yield return null;
        }

        // Sets the exact target after the loop, because the last lerp step stops short of it. For
        // example, fading 0.5 to 0 over 1.5 seconds gives 0.25 at 0.75 seconds.
        audioSource.volume = target;
    }
}
