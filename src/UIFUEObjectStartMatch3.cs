/*
 * Guides the player into a match-3 level. OnOpen blocks escape on both the game window and the
 * task window. The start button moves to stage 1 and schedules stage 2 after tasksShowTime.
 * OnStartLevelButtonClick closes the tutorial, re-enables escape and starts the level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIFUEObjectStartMatch3 : UIFUEObject
{
    private UIGameWindow uiGameWindow;
    private UIMatch3TaskWindow uiMatch3TaskWindow;

    public float tasksShowTime = 5;
    private bool tasksClickTrigger = false;

    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        base.OnOpen(fueWindow);
        uiGameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
        uiMatch3TaskWindow = UIMainController.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");

        uiGameWindow.PreventWindowEscape(true);
        uiMatch3TaskWindow.PreventWindowEscape(true);
    }

    public void OnStartMatch3ButtonClick()
    {
        SwitchStage(1);
        
        uiGameWindow.OpenWindow();
        uiGameWindow.OnStartMatch3ButtonClick();

        // Stage 2 comes from this timer or from an earlier call to OnTasksClick, whichever is
        // first. The tasksClickTrigger flag turns the second call into a no-op.
        InvokeHelper.Invoke(OnTasksClick, tasksShowTime);
    }

    public void OnTasksClick()
    {
        if (!tasksClickTrigger)
        {
            SwitchStage(2);
            tasksClickTrigger = true;
        }
    }


    public void OnStartLevelButtonClick()
    {
        // Returns once the tutorial window is hidden, so a repeated click does not start the level
        // again through this path.
        if (!_fueWindow.IsWindowVisible())
            return;

        _fueWindow.CloseWindow();
        
        uiGameWindow.PreventWindowEscape(false);
        uiMatch3TaskWindow.PreventWindowEscape(false);

        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TutorialStep("play_button_pushed");
        }
        
        uiMatch3TaskWindow.StartLevel();
    }
}
