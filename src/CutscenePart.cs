/*
 * Base for event parts that play one cutscene once. PlayCutScene plays only for a started event
 * that has not yet been viewed. It closes the FUE window and, if open, the bank popup, then hands
 * the cutscene to the shared ActionManager and subscribes OnComplete to its queue-finished event.
 * OnComplete unsubscribes, marks the part viewed and reopens the bank popup if it had been open.
 */
using System;
using Assets.Scripts.Quests;
using UnityEngine;

public abstract class CutscenePart : EventPart
{
    /// <summary>
    /// Not serialized; EndCutscenePart restores it from the save record.
    /// </summary>
    [NonSerialized]
    private bool m_Viewed;

    public Assets.Scripts.Cutscene.QuestObject cutScene;

    public bool Viewed
    {
        get
        {
            return m_Viewed;
        }
        set
        {
            m_Viewed = value;
        }
    }

    [NonSerialized]
    protected bool m_ShowBankAtFinish;

    public override void OnInit()
    {
    }

    public virtual void PlayCutScene()
    {
        if (!EventItem.IsStarted())
        {
            return;
        }
        
        if (Viewed)
        {
            return;
        }
        
        if (cutScene == null)
        {
            Debug.LogWarning("Cutscene is null");
            return;
        }
            
        UIGameFUEWindow gameFUE = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameFUEWindow>(WindowsID.GameFUE);

        if (gameFUE != null)
        {
            gameFUE.CloseWindow();
        }
        
        UIBankPopup bankPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>(WindowsID.BankPopup);
        
        // Any bank state other than Closed, including its animations, counts as open and is
        // restored after the cutscene.
        m_ShowBankAtFinish = bankPopup.CurrentState != UIBaseWindow.WindowState.Closed;
        
        if (m_ShowBankAtFinish)
        {
            bankPopup.CloseWindow();
        }
        
        Assets.Scripts.Cutscene.ActionManager.Instance.ReadFromScriptableObject(cutScene, new Quest(), false);
        Assets.Scripts.Cutscene.ActionManager.Instance.DoStart();
        Assets.Scripts.Cutscene.ActionManager.OnQueueFinished += OnComplete;
    }

    public virtual void OnComplete()
    {
        // Unsubscribing first keeps later action queues from calling this part again.
        Assets.Scripts.Cutscene.ActionManager.OnQueueFinished -= OnComplete;
        Viewed = true;

        if (m_ShowBankAtFinish)
        {
            MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>(WindowsID.BankPopup).OpenWindowInQueue();
        }
    }
}
