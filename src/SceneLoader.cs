/*
 * Persistent singleton that drives scene changes, the start-up login and the bundle loading shown
 * on the loading screen. Load opens the loading window, waits for its opening animation, then runs
 * LoadSceneAsync, which reports progress through the static _asyncProgress and raises
 * OnSceneChanged. The Match3 scene is loaded additively on top of the zoo scene and is unloaded
 * again to return to it. StartGame goes through the privacy policy to Login, where the server
 * reply races a delayed ForceLogin; _waitServer and _forceLogin let only one of them enter the
 * game.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using DG.Tweening;
using Match3Engine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Core;
using Assets.Scripts.Server;

public class SceneLoader : MonoSingleton<SceneLoader>
{
    public event Action<string, string> OnSceneChanged;

    public bool SplashScene()
    {
        return splashScene;
    }

    private UISceneLoadingScreen sceneLoadingScreen;
    /// <summary>
    /// Looks the window up on first use and caches it; Unity's bool test treats a destroyed window
    /// as false, so it is fetched again in that case.
    /// </summary>
    public UISceneLoadingScreen SceneLoadingScreen
    {
        get
        {
            if (!sceneLoadingScreen)
                sceneLoadingScreen = UIMainController.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen");
            return sceneLoadingScreen;
        }
    }

    public bool SceneLoadingScreenOpened()
    {
        return !SceneLoadingScreen.IsWindowCompletelyClosed();
    }

    private InitialBundlesLoader _initialBundlesLoader = new InitialBundlesLoader();

    public InitialBundlesLoader InitialBundlesLoader { get { return _initialBundlesLoader; } }

    private const float START_BUTTON_OFFSET = 100f;

    [HideInInspector]
    public bool splashScene = true;

    public string LastSceneName = "SplashScreen";
    public string CurrentSceneName = string.Empty;
    /// <summary>
    /// Set while Load waits for the loading window to open; any Load call made during that time is
    /// dropped, not queued.
    /// </summary>
    private bool _loadingQueue = false;

    /// <summary>
    /// Static so GetSceneLoadingProgressValue can read it without the instance. It is 0 when a load
    /// starts, follows the raw async progress while loading, and becomes 1 once activation begins
    /// or once the Match3 scene has been unloaded.
    /// </summary>
    private static float _asyncProgress = 0;

    /// <summary>
    /// Subscribes to scene changes, login results and chapter switches, keeps this object alive
    /// across scene loads and turns off screen sleep.
    /// </summary>
    protected override void Init()
    {
        SceneManager.activeSceneChanged += SceneManagerOnActiveSceneChanged;
        DontDestroyOnLoad(gameObject);
        FacebookActions.InitFbSdk();
        FacebookActions.OnFbLogin += FbAlreadyLoginCallBack;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GameController.OnChapterSwitchEvent += UpdateBundles;
        AndroidUtils.RequestAdvertisingIdAsync();
    }

    public GameObject ResetButton
    {
        get { return UIMainController.Instance.GetWindow<UIStartScreenWindow>("StartScreen").ResetButton; }
    }

    public GameObject CheatButton
    {
        get { return UIMainController.Instance.GetWindow<UIStartScreenWindow>("StartScreen").CheatButton; }
    }

    public GameObject StartButton
    {
        get { return UIMainController.Instance.GetWindow<UIStartScreenWindow>("StartScreen").StartButton; }
    }

    public GameObject FacebookButton
    {
        get { return UIMainController.Instance.GetWindow<UIStartScreenWindow>("StartScreen").FacebookButton; }
    }

    public GameObject GameName
    {
        get { return UIMainController.Instance.GetWindow<UIStartScreenWindow>("StartScreen").GameName; }
    }

    public GameObject Loading
    {
        get { return UIMainController.Instance.GetWindow<UIStartScreenWindow>("StartScreen").Loading; }
    }

    private void FbAlreadyLoginCallBack(bool success)
    {
        if (success)
            HideFacebookButton();
    }

    /// <summary>
    /// Unloads the splash scene once another scene becomes active, and closes the loading window as
    /// soon as the Match3 scene turns active.
    /// </summary>
    private void SceneManagerOnActiveSceneChanged(Scene arg0, Scene scene)
    {
        WebGLUtils.AppFocus();
        if ("SplashScreen".Equals(arg0.name))
            SceneManager.UnloadSceneAsync("SplashScreen");
        if ("Match3Scene".Equals(scene.name)) UIMainController.Instance.GetWindow("SceneLoadingScreen").CloseWindow();
    }

    /// <summary>
    /// Records the previous and new scene names before loading, so LoadSceneAsync can tell when it
    /// is returning from Match3. Leaving Match3 also sets WaitForReapply on StorageController.
    /// Without a loading window the scene loads synchronously and the queue flag is cleared at
    /// once.
    /// </summary>
    private void Load(string name, LoadSceneMode mode = LoadSceneMode.Single)
    {
        if (_loadingQueue)
            return;
        _asyncProgress = 0;
        _loadingQueue = true;
        LastSceneName = CurrentSceneName;
        CurrentSceneName = name;
        if (LastSceneName == "Match3Scene")
            Assets.Scripts.Core.StorageController.Instance.WaitForReapply = true;
        if (UIMainController.HasInstance && SceneLoadingScreen != null)
        {
            SceneLoadingScreen.SceneName = name;
            SceneLoadingScreen.OpenWindow();
            // The lambda keeps LoadAfterAnimation waiting until the window reports that it is
            // fully open.
            StartCoroutine(LoadAfterAnimation(name, () => !SceneLoadingScreen.IsWindowCompletelyOpen(), mode));
        }
        else
        {
            _loadingQueue = false;
            SceneManager.LoadScene(name, mode);
        }
    }

    /// <summary>
    /// Waits on waitWhile first when one is given. Coming back from Match3 loads nothing: it waits
    /// for bundle loading to finish, unloads the additive Match3 scene to expose the scene beneath
    /// it, and sets progress straight to 1.
    /// </summary>
    private IEnumerator LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single, Func<bool> waitWhile = null)
    {
        if (waitWhile != null)
            yield return new WaitWhile(waitWhile);

        if (LastSceneName == "Match3Scene")
        {
            yield return new WaitWhile(_initialBundlesLoader.InLoadingBundles);
            yield return SceneManager.UnloadSceneAsync("Match3Scene");
            EventHelper.SafeCall(OnSceneChanged, LastSceneName, CurrentSceneName);
            _asyncProgress = 1;
            yield break;
        }

        Debug.Log("Start scene load");
        _asyncProgress = 0;
        AsyncOperation _async = SceneManager.LoadSceneAsync(name, mode);
        // Unity holds progress at 0.9 until the scene is activated, so this loop stops there and
        // the next loop waits for activation to finish. OnSceneChanged fires only after isDone.
        while (_async.progress < 0.9f && !_async.isDone)
        {
            _asyncProgress = _async.progress;
            yield return null;
        }

        Debug.Log("Scene activation");
        _asyncProgress = 1;
        while (!_async.isDone)
            yield return null;

        EventHelper.SafeCall(OnSceneChanged, LastSceneName, CurrentSceneName);
        Debug.Log("End scene load");
    }

    public void UpdateBundles()
    {
        _initialBundlesLoader.UpdateBundles(OnUpdateBundlesStartLoadCallback, OnUpdateBundlesLoadCallback);
    }

    public void LoadMainScene()
    {
        UpdateBundles();
        Load("ZooScene");
    }

    /// <summary>
    /// When the next button is enabled and Match3 is already the current scene, Match3 is unloaded
    /// and reloaded rather than loaded as a second additive copy.
    /// </summary>
    public void LoadMatch3()
    {
        if (ResourceManager.GetGameSettings().useNextButtonInMatch3 && CurrentSceneName == "Match3Scene")
            ReloadMatch3Scene();
        else
            Load("Match3Scene", LoadSceneMode.Additive);
    }

    public void ReloadMatch3Scene()
    {
        StartCoroutine(ReloadMatch3SceneRoutine());
    }

    /// <summary>
    /// Waits until the loading window is fully open before unloading, then loads Match3 additively
    /// and closes the window. The scene names are left unchanged, so LoadSceneAsync takes its
    /// loading branch as long as LastSceneName is not Match3Scene.
    /// </summary>
    private IEnumerator ReloadMatch3SceneRoutine()
    {
        SceneLoadingScreen.OpenWindow();
        _asyncProgress = 0;
        while (!SceneLoadingScreen.IsWindowCompletelyOpen())
            yield return null;


        yield return SceneManager.UnloadSceneAsync("Match3Scene");

        yield return StartCoroutine(LoadSceneAsync("Match3Scene", LoadSceneMode.Additive));

        SceneLoadingScreen.CloseWindow();
    }

    /// <summary>
    /// With at least one heart it saves and then loads Match3. With no hearts it opens the
    /// more-lives popup; if the player accepts while GameUI still exists, the heart count is
    /// checked again.
    /// </summary>
    public void TryStartMatch3(bool fromMatch3 = false)
    {
        UIGameWindow mainWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
        if (mainWindow != null)
            mainWindow.ShowHUD();

        if (GameController.Instance.GetHearts() > 0)
        {
            StorageController.Instance.SaveAll(fromMatch3);
            if (FadeManager.Instance != null)
                FadeManager.Instance.Fade(true);
            LoadMatch3();
        }
        else
        {
            UIMoreLivesPopUp moreLivesPopUp = UIMainController.Instance.GetWindow<UIMoreLivesPopUp>("GetMoreLives");
            moreLivesPopUp.OpenPopup(result =>
            {
                if (UIMainController.Instance.HasWindow("GameUI"))
                {
                    if (result.CallbackType == PopupCallbackType.Accepted)
                        TryStartMatch3();
                }
            });
        }
    }

    /// <summary>
    /// Registers FbLoginCallBack, so StartGame runs with the login requirement once the server
    /// login finishes.
    /// </summary>
    public void StartFacebook()
    {
        FacebookActions.OnGetLoginFromServerWithFacebookCallback = FbLoginCallBack;
        FacebookActions.LoginToFbWithInternetChecking();
    }

    public void FbLoginCallBack()
    {
        // Clearing the callback first keeps a later login from starting the game a second time.
        FacebookActions.OnGetLoginFromServerWithFacebookCallback = null;
        StartGame(true);
    }

    public void StartGame()
    {
        StartGame(false);
    }

    /// <summary>
    /// Stops here when a login is required but missing. If the privacy policy was already shown,
    /// Login runs directly; otherwise the policy is offered first with Login as its continuation,
    /// along with whether data.json is absent from persistentDataPath.
    /// </summary>
    private void StartGame(bool fbLoginRequired)
    {
        if (fbLoginRequired && !FacebookActions.IsFacebookLoggedIn())
        {
            Debug.Log("Problem with FB Login");
            return;
        }

        if (PrivacyPolicyUtils.HasPrivacyPolicyKey && PrivacyPolicyUtils.IsPrivacyPolicyShown)
        {
            Login();
        }
        else
        {
            bool isDataFileClear = !File.Exists(Application.persistentDataPath + "/data.json");
            PrivacyPolicyUtils.TryShowPrivacyPolicy(Login, isDataFileClear);
        }
    }

    /// <summary>
    /// Sets _waitServer before arming the delayed ForceLogin and sending the request;
    /// StopWatchLogin clears it, which turns the delayed call into a no-op.
    /// </summary>
    private void Login()
    {
        _waitServer = true;
        InvokeHelper.Invoke(ForceLogin, 5);
        GameServer.Instance.Login(OnLogin, StopWatchLogin);
    }

    private bool _waitServer = false;
    private bool _forceLogin = false;

    /// <summary>
    /// Ignored once ForceLogin has already entered the game. Otherwise it clears the wait so the
    /// delayed ForceLogin returns early, drops the start-screen login handler and requests the
    /// friend list when logged in.
    /// </summary>
    public void OnLogin()
    {
        if (_forceLogin)
            return;
        Debug.Log("OnLogin");
        _waitServer = false;

        FacebookActions.OnFbLogin -= FbAlreadyLoginCallBack;

        if (FacebookActions.IsFacebookLoggedIn())
            FacebookActions.FacebookGetFriendsList();

        Server.Instance.EnterGame();
    }

    /// <summary>
    /// Acts only while the server reply is still awaited. It sets _forceLogin so that a late
    /// OnLogin is ignored, then enters the game through ForceEnterGame.
    /// </summary>
    public void ForceLogin()
    {
        if (!_waitServer)
            return;
        Debug.Log("OnForceLogin");
        _waitServer = false;
        _forceLogin = true;

        FacebookActions.OnFbLogin -= FbAlreadyLoginCallBack;
        if (FacebookActions.IsFacebookLoggedIn())
            FacebookActions.FacebookGetFriendsList();
        Server.Instance.ForceEnterGame();
    }

    protected void StopWatchLogin()
    {
        _waitServer = false;
    }

    public void LoadInitialBundles()
    {
        _initialBundlesLoader.LoadInitialBundles(OnInitialAssetsStartLoadCallback, OnInitialAssetsLoadCallback);
    }

    public float GetBundlesLoadingProgressValue()
    {
        return _initialBundlesLoader.GetProgressValue();
    }

    public int GetBundlesTotalSize()
    {
        return _initialBundlesLoader.GetBundlesTotalSize();
    }

    public static float GetSceneLoadingProgressValue()
    {
        return _asyncProgress;
    }

    /// <summary>
    /// The zoo load waits while the splash flag is set, so a call to HideSplashScreen is what lets
    /// it proceed.
    /// </summary>
    public void ContinueStartGame()
    {
        CurrentSceneName = "ZooScene";
        StartCoroutine(LoadSceneAsync("ZooScene", waitWhile: SplashScene));
    }

    /// <summary>
    /// Switches the loading screen to resource mode and starts the zoo load as soon as the initial
    /// bundle download begins.
    /// </summary>
    private void OnInitialAssetsStartLoadCallback()
    {
        SceneLoadingScreen.ChangeLoadingMode(UISceneLoadingScreen.LoadingMode.Resources);
        ContinueStartGame();
    }

    private void OnUpdateBundlesStartLoadCallback()
    {
        SceneLoadingScreen.ChangeLoadingMode(UISceneLoadingScreen.LoadingMode.Resources);
    }

    private void OnUpdateBundlesLoadCallback()
    {
        SceneLoadingScreen.ChangeLoadingMode(UISceneLoadingScreen.LoadingMode.Default);
    }

    private void OnInitialAssetsLoadCallback()
    {
        SceneLoadingScreen.ChangeLoadingMode(UISceneLoadingScreen.LoadingMode.Default);
    }

    private void HideButtons()
    {
    }

    public void HideFacebookButton()
    {
    }

    public void ShowFacebookButton()
    {
    }

    /// <summary>
    /// Clears _loadingQueue once the window is open, so a new Load is accepted from then on. It
    /// then passes AfterLoadScene and the LoadSceneAsync routine to InvokeHelper.
    /// </summary>
    private IEnumerator LoadAfterAnimation(string name, Func<bool> isAnimationPlaying, LoadSceneMode mode = LoadSceneMode.Single)
    {
        while (isAnimationPlaying())
        {
            yield return null;
        }
        _loadingQueue = false;
        if (ResourceManager.GetGeneralSettings().DebugMode)
            Debug.Log(_loadingQueue);

        InvokeHelper.Invoke(AfterLoadScene, LoadSceneAsync(name, mode));
    }

    /// <summary>
    /// Only a Match3 load closes the loading window here; other scenes leave it open.
    /// </summary>
    private void AfterLoadScene()
    {
        if (CurrentSceneName == "Match3Scene")
            if (SceneLoadingScreen)
                SceneLoadingScreen.CloseWindow();
    }

    /// <summary>
    /// Opens the window and then shows it at once, skipping the opening animation.
    /// </summary>
    public void ShowLoadingScreen()
    {
        if (SceneLoadingScreen != null)
        {
            SceneLoadingScreen.OpenWindow();
            SceneLoadingScreen.ShowWindowImmediately();
        }
    }

    public void HideSplashScreen()
    {
        splashScene = false;
    }

    public void ShowSplashScreen()
    {
        splashScene = true;
    }
}
