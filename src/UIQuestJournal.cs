using System.Collections.Generic;
using Assets.Scripts.Quests;
using Assets.Scripts.Quests.Elements;
using UnityEngine;

/// <summary>
/// A journal page listing the open quests of a pack, one entry per quest group, with the match-3
/// play buttons under it. The story page shows the current day of the story.
/// </summary>
public class UIQuestJournal : MonoBehaviour
{
    public UIQuestsContainer questsContainer;

    public GameObject playButtonPart;

    public List<UIAdditionalMatch3Button> match3Buttons = new List<UIAdditionalMatch3Button>();

    protected UIQuestJournalWindow journalWindow;

    public void Init(UIQuestJournalWindow window)
    {
        journalWindow = window;
    }

    public virtual BaseQuestPack GetCurrentPack()
    {
        return MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().GetCurrentDay();
    }

    /// <summary>
    /// Shows or hides the page. Calls must alternate between true and false, since each true call
    /// subscribes the play buttons.
    /// </summary>
    public virtual void SetActive(bool active)
    {
        gameObject.SetActive(active);
        playButtonPart.SetActive(active);
        foreach (UIAdditionalMatch3Button matchButton in match3Buttons)
        {
            if (active)
                matchButton.OnClick += OnPlayButtonClick;
            else
                matchButton.OnClick -= OnPlayButtonClick;
        }
    }

    public void UpdateQuests()
    {
        questsContainer.UpdateQuests(GetCurrentPack(), false);
    }

    /// <summary>
    /// Playing a level from the journal leaves the journal.
    /// </summary>
    protected void OnPlayButtonClick()
    {
        if (journalWindow != null)
            journalWindow.CloseWindow();
    }
}
