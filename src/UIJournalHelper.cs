/*
 * A hint panel in the quest journal that tells the player where quests remain once the current tab
 * has nothing left, with buttons that jump to the story, animal-area or training tab.
 * UpdateConditions caches availability flags from QuestSystem, the journal and TrainingController.
 * UpdateHelper reads those flags together with the current tab and the animal journal's current
 * pack to pick a localized message and the buttons to show, so it depends on UpdateConditions
 * having run first. Each button handler switches tabs through journalWindow and hides the panel.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Quests;
using Training;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIJournalHelper : UIBaseJournalHelper
{
    [SerializeField, Space]
    private TMP_Text description;
    [SerializeField]
    private GameObject buttonsPanel;
    [SerializeField]
    private GameObject storyButton, areasButton, trainingButton;

    [Tooltip("При клике на любой заблокированный загон"), SerializeField, Space]
    private string lockedAreaKey;
    [Tooltip("Если закончен загон N, и открыт другой загон"), SerializeField]
    private string areaFinishedKey;
    [Tooltip("Если закончен загон N, и не открыт загон N+1"), SerializeField]
    private string areaFinishedAndAnyLockedKey;
    [Tooltip("Если закончена сюжетная линия, но есть открытые загоны"), SerializeField]
    private string storyFinishedKey;
    [Tooltip("Если закончена сюжетная линия и загоны"), SerializeField]
    private string allQuestsFinishedKey;

    /// <summary>
    /// Starts true and is updated only when exactly one quest is available; with zero or several
    /// quests, the previous value is kept.
    /// </summary>
    private bool storyIsAvailable = true;
    private bool animalAreasIsAvailable;
    private bool animalAreasAnyLocked;
    private bool trainingIsAvailable;

    /// <summary>
    /// Reused across calls; GetAllAvailableQuests fills it by ref.
    /// </summary>
    protected List<Quest> m_CashedQuests = new List<Quest>(64);

    public override void UpdateConditions()
    {
        Close();

        MonoSingleton<QuestSystem>.Instance.GetAllAvailableQuests(ref m_CashedQuests);

        if (m_CashedQuests.Count == 1)
        {
            // With a single quest left, the story counts as finished when that quest is the game
            // settings' maxQuest.
            storyIsAvailable = m_CashedQuests.First().Id != ResourceManager.GetGameSettings().maxQuest;
        }

        // True when any unlocked area's quest pack still has an available quest.
        animalAreasIsAvailable = MonoSingleton<GameController>.Instance.Journal.GetAllJournalAnimalAreas().Any(area => area.Unlocked && MonoSingleton<QuestSystem>.Instance.GetAnimalAreaPack(area.Id).AnyAvailableQuest());
        animalAreasAnyLocked = MonoSingleton<GameController>.Instance.Journal.AnyLockedAnimalArea();

        trainingIsAvailable = MonoSingleton<TrainingController>.Instance.IsAnyTrainingAvailable();
    }

    public override void UpdateHelper()
    {
        Close();

        var open = false;

        var pack = journalWindow.animalJournal.GetCurrentPack();
        // Holds the current pack's AnyAvailableQuest result, and false when there is no current
        // pack.
        var questPackFinished = pack == null ? false : pack.AnyAvailableQuest();

        // On the Quest tab with story left, or on the AnimalArea tab with a pack that still has
        // quests, there is nothing to suggest, so the panel stays closed.
        if (UIQuestJournalWindow.lastTab == UIQuestJournalWindow.Tabs.Quest)
        {
            if (storyIsAvailable)
            {
                return;
            }
        }
        else if (UIQuestJournalWindow.lastTab == UIQuestJournalWindow.Tabs.AnimalArea)
        {
            if (questPackFinished && pack != null)
            {
                return;
            }
        }

        // Every other case opens the panel, and the training button is added whenever training is
        // available.
        Open();

        if (trainingIsAvailable)
        {
            trainingButton.SetActive(true);
            open = true;
        }

        // The text for nothing left anywhere takes precedence over the tab-specific texts.
        if (!storyIsAvailable && !animalAreasIsAvailable)
        {
            description.text = Language.Get(allQuestsFinishedKey, "Journal");
            transform.SetAsLastSibling();
        }
        else if (UIQuestJournalWindow.lastTab == UIQuestJournalWindow.Tabs.Quest)
        {
            if (!storyIsAvailable && animalAreasIsAvailable)
            {
                description.text = Language.Get(storyFinishedKey, "Journal");
                transform.SetAsLastSibling();
                areasButton.SetActive(true);
                open = true;
            }
        }
        else if (UIQuestJournalWindow.lastTab == UIQuestJournalWindow.Tabs.AnimalArea)
        {
            // The current pack is finished but the story continues, so the panel points back to
            // the story. The locked variant is used when no unlocked area has quests but some area
            // is still locked.
            if (storyIsAvailable && !questPackFinished && pack != null)
            {
                if (!animalAreasIsAvailable && animalAreasAnyLocked)
                {
                    description.text = Language.Get(areaFinishedAndAnyLockedKey, "Journal");
                }
                else
                {
                    description.text = Language.Get(areaFinishedKey, "Journal");
                }
                storyButton.SetActive(true);
                open = true;
            }
            else if (pack == null)
            {
                if (storyIsAvailable)
                {
                    description.text = Language.Get(lockedAreaKey, "Journal");
                    storyButton.SetActive(true);
                    open = true;
                }
                else
                {
                    description.text = Language.Get(storyFinishedKey, "Journal");
                }
            }
            else
            {
                description.text = Language.Get(areaFinishedKey, "Journal");
            }
        }

        // The button panel is visible only if at least one button was enabled above.
        buttonsPanel.SetActive(open);
    }

    public void OnStoryButtonClick()
    {
        journalWindow.OpenAnimalAreaTab(false);
        journalWindow.OpenQuestTab(true);
        Close();
    }

    public void OnAreasButtonClick()
    {
        journalWindow.OpenQuestTab(false);
        journalWindow.OpenAnimalAreaTab(true);
        Close();
    }

    public void OnTrainingButtonClick()
    {
        journalWindow.OpenQuestTab(false);
        journalWindow.OpenAnimalAreaTab(false);
        journalWindow.OpenTrainingTab(true);
        Close();
    }

    /// <summary>
    /// Every button is also reset, so UpdateHelper enables only the ones it needs.
    /// </summary>
    public override void Close()
    {
        if (gameObject.activeSelf)
            gameObject.SetActive(false);

        if (storyButton.activeSelf)
            storyButton.SetActive(false);

        if (areasButton.activeSelf)
            areasButton.SetActive(false);

        if (trainingButton.activeSelf)
            trainingButton.SetActive(false);
    }

    public override void Open()
    {
        transform.SetAsLastSibling();
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
    }
}
