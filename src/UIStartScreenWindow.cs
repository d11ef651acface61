using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start screen shown after the splash. Its start button starts the game (the Loading object
/// then replaces the buttons) and its Facebook button (a FacebookLoginButton) starts it after a
/// Facebook login. The window closes once the game has left the splash screen.
/// </summary>
public class UIStartScreenWindow : UIBaseWindow
{
    private const string SPLASH_SCENE = "SplashScreen";

    public GameObject ResetButton;
    public GameObject CheatButton;
    public GameObject StartButton;
    public GameObject FacebookButton;
    public GameObject GameName;
    public GameObject Loading;

    protected override void CreateWindow()
    {
        base.CreateWindow();
        StartButton.GetComponent<Button>().onClick.AddListener(OnStartButtonClick);
        MonoSingleton<SceneLoader>.Instance.OnSceneChanged += OnSceneChanged;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        SetButtonsShown(true);
    }

    public override void TryCloseWindowByEscapeButton()
    {
        MonoSingleton<UIMainController>.Instance.ShowQuitGameWindow();
    }

    private void OnStartButtonClick()
    {
        SetButtonsShown(false);
        MonoSingleton<SceneLoader>.Instance.StartGame();
    }

    private void SetButtonsShown(bool shown)
    {
        StartButton.SetActive(shown);
        FacebookButton.SetActive(shown);
        Loading.SetActive(!shown);
    }

    private void OnSceneChanged(string lastScene, string currentScene)
    {
        if (currentScene != SPLASH_SCENE)
        {
            CloseWindow();
        }
    }

    private void OnDestroy()
    {
        if (MonoSingleton<SceneLoader>.HasInstance)
        {
            MonoSingleton<SceneLoader>.Instance.OnSceneChanged -= OnSceneChanged;
        }
    }
}
