using Match3Engine;

/// <summary>
/// Offered after a lost level while hearts are left. Playing again opens the level's tasks
/// window (in the level itself with the next-button setting, otherwise back in the zoo); leaving
/// quits the level.
/// </summary>
public class UITryLevelAgainWindow : UIBaseWindow
{
    private const string TASKS_WINDOW = "TasksForLevel";

    public void OnPlayButtonClick()
    {
        CloseWindow();
        if (ResourceManager.GetGameSettings().useNextButtonInMatch3)
        {
            OpenTasksWindow(true);
        }
        else
        {
            GameController.Instance.OnMainSceneLoaded += () => OpenTasksWindow(false);
            GameController.Instance.QuitMatch3Level();
        }
    }

    public void OnCloseButtonClick()
    {
        CloseWindow();
        GameController.Instance.QuitMatch3Level();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        OnCloseButtonClick();
    }

    private static void OpenTasksWindow(bool fromMatch3)
    {
        UIMatch3TaskWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3TaskWindow>(TASKS_WINDOW);
        window.OpenWindow(fromMatch3);
    }
}
