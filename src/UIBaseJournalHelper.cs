/*
 * Abstract base for quest-journal helpers: Awake fills an unassigned journalWindow from
 * UIMainController's "Journal" window, and subclasses supply condition updates plus open and
 * close.
 */
using UnityEngine;

public abstract class UIBaseJournalHelper : MonoBehaviour
{
    [SerializeField]
    protected UIQuestJournalWindow journalWindow;
    public void Awake()
    {
        if (!journalWindow)
            journalWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
    }

    public abstract void UpdateConditions();
    public abstract void UpdateHelper();
    public abstract void Close();
    public abstract void Open();
}
