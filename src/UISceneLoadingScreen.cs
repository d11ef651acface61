using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Covers the game while a scene or the asset bundles load and shows the progress. In Resources
/// mode it shows the bundles' progress (and opens at once if it was closed), in Default mode the
/// scene's. It closes itself once the scene SceneLoader loads is the active one, fully loaded,
/// with no bundles loading and the game started; closing reports the end of loading to
/// GameController.
/// </summary>
public class UISceneLoadingScreen : UIBaseWindow
{
    public enum LoadingMode
    {
        Default,
        Resources
    }

    public Slider progressBar;
    public TMP_Text progressText;

    /// <summary>
    /// Shown in Resources mode only.
    /// </summary>
    public GameObject resourcesLabel;

    private LoadingMode m_Mode = LoadingMode.Default;

    /// <summary>
    /// The scene the screen was opened for.
    /// </summary>
    public string SceneName { get; set; }

    internal override bool HoldsQueue
    {
        get { return true; }
    }

    protected override void CreateWindow()
    {
        base.CreateWindow();
        OnCurrentWindowState += OnStateChanged;
    }

    public void ChangeLoadingMode(LoadingMode mode)
    {
        m_Mode = mode;
        resourcesLabel.SetActive(mode == LoadingMode.Resources);
        if (mode == LoadingMode.Resources && !IsWindowVisible())
        {
            ShowWindowImmediately();
        }
    }

    public override void TryCloseWindowByEscapeButton()
    {
        // Loading cannot be skipped.
    }

    private float GetProgress()
    {
        if (m_Mode == LoadingMode.Resources)
        {
            return MonoSingleton<SceneLoader>.Instance.GetBundlesLoadingProgressValue();
        }
        return SceneLoader.GetSceneLoadingProgressValue();
    }

    private bool IsLoadingDone()
    {
        SceneLoader loader = MonoSingleton<SceneLoader>.Instance;
        return m_Mode == LoadingMode.Default
            && SceneLoader.GetSceneLoadingProgressValue() >= 1f
            && !loader.InitialBundlesLoader.InLoadingBundles()
            && SceneManager.GetActiveScene().name == loader.CurrentSceneName
            && (!GameController.HasInstance || GameController.GameStarted);
    }

    private void Update()
    {
        float progress = Mathf.Clamp01(GetProgress());
        progressBar.value = progress;
        progressText.text = Mathf.RoundToInt(progress * 100f) + "%";

        if (IsWindowCompletelyOpen() && IsLoadingDone())
        {
            CloseWindow();
        }
    }

    private void OnStateChanged(WindowState state)
    {
        if (!GameController.HasInstance)
        {
            return;
        }
        if (state == WindowState.CloseAnimation)
        {
            GameController.Instance.CompleteLoading();
        }
        else if (state == WindowState.Closed)
        {
            GameController.Instance.FullCompleteLoading();
        }
    }
}
