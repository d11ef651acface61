using UnityEngine;

/// <summary>
/// Base of the journal window: the story journal and the lock that keeps the journal from taking
/// taps while it closes.
/// </summary>
public class UIBaseJournalWindow : UIBaseWindow
{
    public UIQuestJournal questJournal;

    [SerializeField]
    protected CanvasGroup inputGroup;

    public void LockInput()
    {
        if (inputGroup != null)
            inputGroup.interactable = false;
    }

    public void UnlockInput()
    {
        if (inputGroup != null)
            inputGroup.interactable = true;
    }

    public override void CloseWindow()
    {
        LockInput();
        base.CloseWindow();
    }
}
