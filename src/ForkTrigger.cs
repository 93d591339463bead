/*
 * Marks a fork in the path. When the tagged player enters its trigger, the player's control is
 * disabled and the choice menu opens for this fork. The chosen index is turned into a correct or
 * wrong verdict plus a sprite and sound, then handed to LevelManager, which either moves the
 * player or plays the turn. playerInside is set on enter and cleared on exit, and it decides
 * whether a choice is acted on.
 */
using UnityEngine;
using System.Linq;

public class ForkTrigger : MonoBehaviour
{
    [Header("Options")]
    public Transform[] optionPoints;
    public string[] optionLabels;
    [Tooltip("Список правильных вариантов (можно несколько)")]
    public int[] correctIndices;

    [Header("Screamer content for each option")]
    public Sprite[] optionSprites;
    public AudioClip[] optionSounds;

    [Header("Turn Around Option")]
    public bool enableTurnAround = false;
    public int turnAroundIndex = -1;
    public string turnAroundLabel = "Обернуться";
    public Sprite turnAroundSprite;
    public AudioClip turnAroundSound;

    [Header("References")]
    public ChoiceUIManager uiManager;
    public LevelManager levelManager;

    private bool playerInside = false;

    private void Start()
    {
        // Needs a Collider on this object. Trigger mode makes physics call OnTriggerEnter and
        // OnTriggerExit instead of blocking the player.
        GetComponent<Collider>().isTrigger = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        playerInside = true;

        SimpleFirstPersonController controller = other.GetComponent<SimpleFirstPersonController>();
        if (controller != null)
        {
            controller.DisableControl();
        }

        uiManager.ShowChoices(this);
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }
        playerInside = false;
    }

    public void OnPlayerChoice(int index)
    {
        if (!playerInside)
        {
            return;
        }

        // The extra option wins over a regular one with the same index. For example, with
        // turnAroundIndex 2 and two options, index 2 goes here while 0 and 1 go to HandleChoice.
        bool isTurnAround = enableTurnAround && index == turnAroundIndex;

        // Several indices may be correct. With correctIndices {1}, choosing 1 gives true and
        // choosing 0 gives false, and a null array makes every choice wrong.
        bool correct = correctIndices != null && correctIndices.Contains(index);

        Sprite spriteToUse = isTurnAround ? turnAroundSprite : GetSpriteForOption(index);
        AudioClip soundToUse = isTurnAround ? turnAroundSound : GetSoundForOption(index);

        if (isTurnAround)
        {
            levelManager.HandleTurnAroundChoice(this, index, correct, spriteToUse, soundToUse);
        }
        else
        {
            levelManager.HandleChoice(this, index, correct, spriteToUse, soundToUse);
        }
    }

    public Sprite GetSpriteForOption(int index)
    {
        if (optionSprites != null && index >= 0 && index < optionSprites.Length)
        {
            return optionSprites[index];
        }
        return null;
    }

    public AudioClip GetSoundForOption(int index)
    {
        if (optionSounds != null && index >= 0 && index < optionSounds.Length)
        {
            return optionSounds[index];
        }
        return null;
    }
}
