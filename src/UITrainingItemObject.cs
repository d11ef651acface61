using TMPro;
using Training;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A training in the journal's training tab: its name, icon and level progress, with a button to
/// play the next level or, once all are played, the closing cutscene.
/// </summary>
public class UITrainingItemObject : UIObject<TrainingItem>
{
    public TMP_Text nameText;
    public TMP_Text progressText;
    public Image icon;
    public GameObject lockedPart;
    public Button playButton;
    public Button cutsceneButton;

    private void Awake()
    {
        playButton.onClick.AddListener(OnPlayClick);
        cutsceneButton.onClick.AddListener(OnCutsceneClick);
    }

    protected override void OnOriginSet()
    {
        nameText.text = Language.Get(Origin.key + ".Key", "Training");
        icon.sprite = Origin.icon;
        UpdateObject();
    }

    public void UpdateObject()
    {
        UpgradableItem upgrade = Origin.upgrade.upgrade;
        progressText.text = string.Format("{0}/{1}", upgrade.currentProgress, upgrade.progress);
        lockedPart.SetActive(!Origin.unlocked);
        playButton.gameObject.SetActive(Origin.unlocked && !Origin.IsCompleted());
        cutsceneButton.gameObject.SetActive(Origin.unlocked && Origin.cutsceneState == CutsceneState.Available);
    }

    private void OnPlayClick()
    {
        CloseJournal();
        Origin.PlayAction();
    }

    private void OnCutsceneClick()
    {
        CloseJournal();
        Origin.PlayCutSceneAction();
    }

    private void CloseJournal()
    {
        UIQuestJournalWindow journal = GetComponentInParent<UIQuestJournalWindow>();
        if (journal != null)
            journal.CloseWindow();
    }
}
