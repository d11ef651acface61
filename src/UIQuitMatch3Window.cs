/*
 * A quit-confirmation window for a match-3 level. SetData lists progress for every collecting
 * task, and the Play button resumes the session. Close raises the stored fail count and lets the
 * level's task logic choose Exit or ForceExit. Task rows are removed only in CloseWindow, so each
 * SetData call expects an empty container.
 */
using System.Collections.Generic;
using Match3Engine.Core;
using Match3Engine.Core.EventSystem;
using UnityEngine;

public class UIQuitMatch3Window : UIBaseWindow
{
    public GameObject TaskItemTemplate;
    public Transform TaskItemsContainer;

    public override void OpenWindow()
    {
        base.OpenWindow();
        HUDController.ShowInventory();
        HUDController.HideHUD();
        HUDController.ShowAlice(false);
    }

    /// <summary>
    /// SetData never clears the container, so the rows must be destroyed here or they pile up on
    /// the next open.
    /// </summary>
    public override void CloseWindow()
    {
        foreach (Transform item in TaskItemsContainer)
        {
            Destroy(item.gameObject);
        }
        base.CloseWindow();
    }

    public void ButtonPlayAction()
    {
        if (GameController.HasInstance)
        {
            Match3Engine.SessionAssistant.main.ContinueSession();
            CloseWindow();
        }
    }

    public void SetData(List<CollectingTask> collectingData)
    {
        // Every task gets a row, including ones with a negative TargetId.
        foreach (var item in collectingData)
        {
            var go = Instantiate(TaskItemTemplate, TaskItemsContainer, false);
            go.GetComponent<UICollectTaskInfo>().SetIcon(item.TargetId);
            go.GetComponent<UICollectTaskInfo>().SetData(item.Collected, item.Need);
        }
    }

    public void ButtonCloseAction()
    {
        // The fail count is raised before the exit choice, so it rises even if the task logic
        // keeps the player in.
        if (!IsWindowVisible()) return;
        int matchFails = GameController.Instance.GetMatch3Fails(Match3Engine.LevelLoadController.LevelKey, Match3Engine.LevelLoadController.Match3Type) + 1;
        GameController.Instance.SetMatch3Fails(Match3Engine.LevelLoadController.LevelKey, Match3Engine.LevelLoadController.Match3Type, matchFails);
        
        EventManager.NotifyLast<Match3Engine.IMatch3TaskLogic>(x =>
        {
            x.TryExitFromLevel(Exit, ForceExit);
        });
    }
    
    /// <summary>
    /// The window closes before the session ends. After the heart is taken, the player either gets
    /// a retry window or leaves through the no-lives offer check.
    /// </summary>
    protected void Exit()
    {
        CloseWindow();
        MonoSingleton<Match3AnalyiticsController>.Instance.EndMatch3(false, true);
        Match3Engine.SessionAssistant.main.EndSession();
        GameController.Instance.TrySubstractHeart();
        if (GameController.Instance.GetHearts() >= 1)
        {
            var taglgw =
                UIMainController.Instance.GetWindow<UITryLevelAgainWindow>("TryLevelAgain");
            taglgw.OpenWindow();
        }
        else
        {
            // Runs after the heart was taken, so a player who just lost their last heart
            // qualifies.
            CheckForNoLivesSpecialOffer();
            GameController.Instance.QuitMatch3Level();
        }
    }

    protected void ForceExit()
    {
        MonoSingleton<Match3AnalyiticsController>.Instance.EndMatch3(false, false);
        Match3Engine.SessionAssistant.main.EndSession();
        GameController.Instance.TrySubstractHeart();
        CloseWindow();
        GameController.Instance.QuitMatch3Level();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        // Escape works only once the window is fully open, which avoids acting during the opening
        // animation.
        if (IsWindowCompletelyOpen()) ButtonCloseAction();
    }

    private void CheckForNoLivesSpecialOffer()
    {
        // The offer is queued only when no hearts and no boosters remain, and it shows after the
        // main scene finishes loading.
        if(GameController.Instance.GetHearts() > 0) {return;}
        if(GameController.Instance.IsAnyBoosterExists()) {return;}
        GameController.Instance.OnMainSceneLoaded += ShowNoLivesSpecialOffer;
    }
    private void ShowNoLivesSpecialOffer()
    {
        GameController.Instance.SpecialOffers.ShowRandomSpecialOffer(SpecialOfferLocation.NoLives);
    }
}
