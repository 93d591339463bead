/*
 * Builds a clickable choice menu for a fork. ShowChoices clears old buttons, shows the panel and
 * clones the hidden template once per option, plus one optional extra button, each bound to its
 * own index. A click passes that index to the stored fork's OnPlayerChoice, then hides the panel,
 * destroys the clones and drops the fork reference.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class ChoiceUIManager : MonoBehaviour
{
    [Header("UI")]
    public GameObject panel;
    public Transform layoutRoot;
    public Button buttonTemplate;

    private ForkTrigger currentFork;
    private List<Button> spawnedButtons = new List<Button>();

    private void Awake()
    {
        // Both start hidden. The template stays inactive and only serves as the source for
        // Instantiate, so it never shows up as a choice itself.
        panel.SetActive(false);
        buttonTemplate.gameObject.SetActive(false);
    }

    public void ShowChoices(ForkTrigger fork)
    {
        Debug.Log("ShowChoices вызван");
        
        currentFork = fork;

        ClearButtons();

        panel.SetActive(true);

        // The loop runs over optionPoints, so optionLabels needs at least as many entries or the
        // indexing throws.
        for (int i = 0; i < fork.optionPoints.Length; i++)
        {
            CreateButton(i, fork.optionLabels[i]);
        }

        if (fork.enableTurnAround)
        {
            CreateButton(fork.turnAroundIndex, fork.turnAroundLabel);
        }
    }

    private void CreateButton(int index, string text)
    {
        Button btn = Instantiate(buttonTemplate, layoutRoot);
        btn.gameObject.SetActive(true);

        TMP_Text tmpText = btn.GetComponentInChildren<TMP_Text>(true);
        Text unityText = btn.GetComponentInChildren<Text>(true);

        if (tmpText != null)
        {
            tmpText.text = text;
        }
        else if (unityText != null)
        {
            unityText.text = text;
        }
        else
        {
            Debug.LogError("Button has NO text component: " + btn.name);
        }

        // Each call captures its own index parameter. Two options plus an extra index of 2 give
        // buttons that report 0, 1 and 2.
        btn.onClick.AddListener(() =>
        {
            OnButtonClicked(index);
        });

        spawnedButtons.Add(btn);
    }

    private void ClearButtons()
    {
        foreach (Button b in spawnedButtons)
        {
            Destroy(b.gameObject);
        }
        spawnedButtons.Clear();
    }

    private void OnButtonClicked(int index)
    {
        Debug.Log("КНОПКА НАЖАТА, index = " + index);
        if (currentFork == null)
        {
            return;
        }

        currentFork.OnPlayerChoice(index);
        HideChoices();
    }

    public void HideChoices()
    {
        ClearButtons();
        panel.SetActive(false);
        currentFork = null;
    }
}
