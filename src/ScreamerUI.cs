using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows the screamer after a wrong pick, then the death menu with its restart button.
/// </summary>
public class ScreamerUI : MonoBehaviour
{
    public static ScreamerUI Instance;

    [Header("UI")]
    public GameObject screamerPanel;
    public Image screamerImage;
    public GameObject deathMenu;

    [Header("Sound")]
    public AudioSource audioSource;

    public float screamerDuration = 2f;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowScreamer(Sprite sprite, AudioClip sound)
    {
        StartCoroutine(ScreamerRoutine(sprite, sound));
    }

    private IEnumerator ScreamerRoutine(Sprite sprite, AudioClip sound)
    {
        screamerImage.sprite = sprite;
        screamerPanel.SetActive(true);

        // An option without a sound still shows its screamer.
        if (sound != null)
        {
            audioSource.PlayOneShot(sound);
        }

        for (float t = 0; t < screamerDuration; t += Time.deltaTime)
        {
            yield return null;
        }

        screamerPanel.SetActive(false);
        deathMenu.SetActive(true);

        // The cursor is freed so that Restart can be clicked.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
}
