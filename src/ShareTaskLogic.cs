/*
 * Ends a level by hiding the HUD and opening a sharing window for the level described by the Share
 * data. It then waits until that window has fully closed, and any share result closes it.
 */
using System.Collections;
using UnityEngine;
using Facebook.Unity;

public class ShareTaskLogic : Match3Engine.Match3TaskLogic
{
    protected Match3Engine.Share m_Share;
    const int PRIOR = 25;
    
    public ShareTaskLogic(Match3Engine.Share share)
    {
        m_Share = share;
        // m_Prior is 25 here, against 50 in StandardTaskLogic.
        m_Prior = PRIOR;
    }

    public override IEnumerator FinishLevelRoutine()
    {
        HUDController.HideHUD();
        HUDController.ShowInventory();
        HUDController.DisableButtons();

        var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3FBSharingWindow>("Match3FBSharingWindow");
        window.SetLevelInfo(m_Share.levelKey, m_Share.levelType, m_Share.levelId);
        window.Callback.AddListener((IShareResult result) => window.CloseWindow());
        window.OpenWindow();

        yield return new WaitUntil(() => window.IsWindowCompletelyClosed());

    }

}
