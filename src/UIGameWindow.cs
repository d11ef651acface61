/*
 * Drives the main game HUD. When the window is created it subscribes to the game controller's
 * hearts, currency, stars, infinite-lives, progress and soft-reset events, and each handler
 * refreshes the matching text or icon. OnDestroy removes those subscriptions. Button handlers open
 * other windows through UIMainController and usually hide the bottom HUD first, passing a close
 * callback that shows it again. The Match3 start overloads write the chosen type, key and level
 * into LevelLoadController's static fields, and OpenMatch3Window then reads them back, so those
 * fields must be set before it runs. One shared timerUpdater drives both the heart-recovery
 * countdown and the infinite-lives countdown, and each restart replaces the previous tick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Match3Engine;
using UnityEngine.Events;
using BuildingSettingsSpace;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Core;

public class UIGameWindow : UISimpleWindow, ILocalize, IUIDisableAutoClose
{
    public delegate void ProgressAnimationsCallBack();

    /// <summary>
    /// Fired by AnimationsCompleted, which then clears every subscriber. Each listener therefore
    /// runs at most once and must subscribe again for the next round.
    /// </summary>
    public static event ProgressAnimationsCallBack OnAnimationsCompleted;

    /// <summary>
    /// These static counters are only reset to zero here: PlayCoinAnimation clears LastMoneyChange
    /// and PlayStarAnimation clears LastKeysChange. Nothing in this class increases them.
    /// </summary>
    public static int LastMoneyChange;
    public static int LastKeysChange;

    /// <summary>
    /// UpdateElements sets this button's visibility from the googlePlayButton game setting.
    /// </summary>
    [SerializeField] private GameObject _gpButton;
    public TMPro.TMP_Text heartsCountTextElement;
    public TMPro.TMP_Text heartsTimerTextElement;
    public TMPro.TMP_Text levelMatch3TextElement;
    public Image infinityLivesIcon;
    /// <summary>
    /// Shared by the heart-recovery and infinite-lives countdowns. Both stop it before restarting,
    /// so only one text-updating callback ticks at a time.
    /// </summary>
    public UIUpdater timerUpdater;
    public UIDialogueBubble dialogueBubble;
    public UIBubbles bubbles;
    public UIElementBaseAnimation journalButtonAnimation;
    public UIElementBaseAnimation match3LevelButtonAnimation;
    public UIElementBaseAnimation topElementsAnimation;
    public UIBlackoutScreen blackoutScreen;
    public UINotificationsPanel notificationsPanel;
    public UIEventNotificationController eventNotificationController;
    public UIBuildingIconsContainer iconsContainer;
    public UIQuestNotification questNotification;
    /// <summary>
    /// Switched off with the bottom HUD and back on when it is shown again.
    /// </summary>
    public List<GameObject> cloudManagers = new List<GameObject>();

    public GameObject hudElements;
    /// <summary>
    /// May be left unassigned. In that case UpdateMatch3Button returns before toggling it.
    /// </summary>
    public GameObject additionalMatch3Play;
    /// <summary>
    /// Activated in OnGameStart from the native-share setting.
    /// </summary>
    public GameObject sharingButton;
    public Transform anchorJournalButton;
    public Transform anchorDefaultButton;
    public Transform anchorAdditionalButton;

    /// <summary>
    /// Stays null until the static OnGameReady event reaches OnGameStart.
    /// </summary>
    private GameSettings settings;

    private bool _isBottomElementsShown = true;

    /// <summary>
    /// These analytics ids go unchanged to the bank popup, identifying the HUD as the purchase
    /// source.
    /// </summary>
    [Header("Analytics")]
    [Constants("BuyIapSourceTypes")]
    public IntConstant buySourceTypeId;
    [Constants("BuyIapSources")]
    public IntConstant buySourceId;

    public UICurrencyController currencyController;

    protected override void CreateWindow()
    {
        base.CreateWindow();

        // Subscribing here rather than on enable ties these handlers to the window's whole
        // lifetime, until OnDestroy removes them.
        GameController.Instance.ProgressLoaded += OnProgressLoaded;
        GameController.Instance.HeartsChanged += OnHeartsChanged;
        GameController.Instance.CoinsChanged += OnCoinsChanged;
        // Binds to the two-parameter OnCoinsChanged overload, which refreshes only the currency
        // named in the event. CoinsChanged above binds to the single-parameter overload, which
        // always refreshes coins.
        GameController.Instance.OnCurrencyChanged += OnCoinsChanged;
        GameController.Instance.StarsChanged += OnStarsChanged;
        GameController.Instance.OnIsInfiniteLivesChange += OnInfiniteLivesChanged;
        // After a soft reset the whole HUD is rebuilt through UpdateElements.
        GameController.Instance.OnSoftReset += UpdateElements;
        GameController.Instance.OnUpdateCurrencyChanged += UpdateCurrencysCount;
        // OnGameReady is static, so it is hooked without an instance, and OnDestroy always removes
        // it.
        GameController.OnGameReady += OnGameStart;
    }

    void OnGameStart()
    {
        settings = GameController.Instance.GameSettings;
        // The share button is shown only when native sharing is enabled in the game settings.
        sharingButton.SetActive(settings.sharingSettings.enableNativeShare);
        UpdateElements();
    }

    void OnDestroy()
    {
        GameController.OnGameReady -= OnGameStart;
        // The instance events are removed only when a controller still exists, so teardown does
        // not reach Instance after the controller is gone.
        if (GameController.HasInstance)
        {
            GameController.Instance.ProgressLoaded -= OnProgressLoaded;
            GameController.Instance.HeartsChanged -= OnHeartsChanged;
            GameController.Instance.CoinsChanged -= OnCoinsChanged;
            GameController.Instance.StarsChanged -= OnStarsChanged;
            GameController.Instance.OnCurrencyChanged -= OnCoinsChanged;
            GameController.Instance.OnIsInfiniteLivesChange -= OnInfiniteLivesChanged;
            GameController.Instance.OnUpdateCurrencyChanged -= UpdateCurrencysCount;
            GameController.Instance.OnSoftReset -= UpdateElements;
        }
    }

    public override void TryCloseWindowByEscapeButton()
    {
        // Pressing Escape on the HUD asks whether to quit the game instead of closing this window.
        UIMainController.Instance.ShowQuitGameWindow();
    }

    public void UpdateMatch3Button()
    {
        var arrowTooltip = UIMainController.Instance.GetWindow<UIArrowTooltipPopup>("ArrowTooltip");
        // The arrow tooltip is re-checked on every call, even when the extra Match3 button is
        // unassigned.
        arrowTooltip.CheckState();
        if(additionalMatch3Play == null)
        {
            return;
        }

        // The extra Match3 button is visible only while the journal reports an unlocked animal
        // area.
        var isExists = GameController.Instance.Journal.UnlockAnyAnimalArea();
        additionalMatch3Play.SetActive(isExists);
    }

    ///Normal UI
    public void OnHeartsButtonClick()
    {
        // With full hearts or infinite lives, the informational lives popup opens with an empty
        // callback. Otherwise the window for getting more lives opens.
        if (GameController.Instance.GetHearts() >= ResourceManager.GetGameSettings().maxHearts || GameController.Instance.IsInfiniteLives)
        {
            UILivesPopup windowUi = UIMainController.Instance.GetWindow<UILivesPopup>("LivesPopup");
            windowUi.OpenPopup(x => { }, false);
        }
        else
        {
            UIMoreLivesPopUp windowUi = UIMainController.Instance.GetWindow<UIMoreLivesPopUp>("GetMoreLives");
            windowUi.OpenWindow();
        }
    }

    public void OnCoinsButtonClick()
    {
        // The bottom HUD is hidden before the bank opens, and the popup's close callback restores
        // it.
        HideBottomElements();
        UIBankPopup bankWindow = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
        bankWindow.OpenPopup(buySourceTypeId, buySourceId, x =>
        {
            ShowBottomElements();
        }, false);
    }

    public void OnStarsButtonClick()
    {
        UIMainController.Instance.GetWindow("ReceiveKeys").OpenWindow();
    }

    public void OnCurrencyButtonClick(SoftCurrencyType currencyType)
    {
        UIReceiveCurrencyPopup ui = UIMainController.Instance.GetWindow<UIReceiveCurrencyPopup>("ReceiveCurrencyPopup");
        // The currency type has to be assigned before OpenWindow so the popup opens for the tapped
        // currency.
        ui.currencyType = currencyType; 
        ui.OpenWindow();
    }
    
    public void OnSettingsButtonClick()
    {
        UISettingsWindow window = UIMainController.Instance.GetWindow<UISettingsWindow>("Settings");
        // If the Settings window cannot be found, nothing happens and the HUD stays as it is.
        if (window != null)
        {
            window.OpenPopup(x =>
            {
                ShowBottomElements();
            }, false);
            HideBottomElements();
        }
    }

    public void OnShareButtonClick()
    {
        // Text for the share window comes from the sharing item keyed "Zoo". Each field is
        // localized through Language.Get before being handed to the share window.
        SharingItem item = SharingManager.Instance.settings.GetItem("Zoo");

        UIZooShareWindow window = UIMainController.Instance.GetWindow<UIZooShareWindow>("ZooShareWindow");

        string title = Language.Get(item.title, "Facebook");
        string subject = Language.Get(item.subject, "Facebook");
        string body = Language.Get(item.body, "Facebook");
        string path = item.imagePath;

        window.SetData(title, subject, body, path, null);

        UnityAction onCaptureScreenShot = null;
        // This one-shot handler hides the dialogue bubble when the share window captures its
        // screenshot, so the bubble stays out of the image.
        onCaptureScreenShot = () =>
        {
            this.dialogueBubble.gameObject.SetActive(false);
            onCaptureScreenShot = null;
        };
        window.onCaptureScreenShot += onCaptureScreenShot;

        // Other windows are auto-closed and the whole HUD is hidden so that only the scene is
        // visible when the screenshot is taken.
        UIMainController.Instance.AutoCloseAllWindow();
        UIMainController.Instance.GetWindow("ZooShareWindow").OpenWindow();
        HideHUD();
    }

    public void OnGpButtonClick()
    {
        // When connected, the handler opens the achievements UI through Unity's Social API.
        // Otherwise it only starts a connection, so the player has to tap again to see
        // achievements.
        if (GplayServices.Connected)
            Social.Active.ShowAchievementsUI();
        else
            GplayServices.InitAndConnect(true, null);
    }

    ///MATCH 3
    public void OnStartMatch3ButtonClick()
    {
        // Default play uses an empty key and the Default type, and the level comes from the game
        // controller's saved progress. Because no override is set, the max-level check still
        // applies.
        LevelLoadController.Match3Type = Match3Type.Default;
        LevelLoadController.LevelKey = string.Empty;
        LevelLoadController.CurrentLevel = GameController.Instance.GetMatch3Level(LevelLoadController.LevelKey, LevelLoadController.Match3Type);
        LevelLoadController.CurrentOverrideLevel = 0;
        OpenMatch3Window();
    }

    public void OnStartMatch3ButtonClick(Match3Type type, string key = "")
    {
        // Works like the parameterless overload but for a chosen type and key. The level is again
        // read from progress, and the max-level check still applies.
        LevelLoadController.Match3Type = type;
        LevelLoadController.LevelKey = key;
        LevelLoadController.CurrentLevel = GameController.Instance.GetMatch3Level(key, type);
        LevelLoadController.CurrentOverrideLevel = 0;
        OpenMatch3Window();
    }

    public void OnStartMatch3ButtonClick(Match3Type type, string key, int level, int overrideLevel = 0)
    {
        // The caller supplies the level and override directly. Passing false skips the max-level
        // check, so a level at or beyond the maximum still opens.
        LevelLoadController.Match3Type = type;
        LevelLoadController.LevelKey = key;
        LevelLoadController.CurrentLevel = level;
        LevelLoadController.CurrentOverrideLevel = overrideLevel;
        OpenMatch3Window(false);
    }

    private void OpenMatch3Window(bool checkMaxLevel = true)
    {
        // Nothing happens while an action sequence is running, which keeps a level from starting
        // in the middle of one.
        if (ActionManager.Instance.IsRunning)
        {
            return;
        }

        // The journal is closed first, because a level can be started from inside it.
        UIBaseWindow ui = UIMainController.Instance.GetWindow("Journal");
        if (ui)
        {
            ui.CloseWindow();
        }

        var type = LevelLoadController.Match3Type;
        var key = LevelLoadController.LevelKey;
        var level = LevelLoadController.CurrentLevel;

        var maxLevel = ResourceManager.GetGameSettings().GetMaxMatch3Level(type, key);

        // A maximum of zero or less turns the check off, so a track with no configured limit never
        // blocks play. For example, if maxLevel is 0, checkMaxLevel becomes false and the task
        // window opens for any level.
        if (checkMaxLevel)
        {
            checkMaxLevel = maxLevel > 0;
        }

        UIMatch3TaskWindow windowUi = UIMainController.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");

        if (checkMaxLevel)
        {
            // The bound is exclusive. For example, with maxLevel 50, level 49 opens the task
            // window, while level 50 shows the max-level popup.
            if (level < maxLevel)
            {
                // All progress is saved before the level's task window opens.
                StorageController.Instance.SaveAll(false);
                windowUi.OpenWindow(false);
                HideBottomElements();
            }
            else
            {
                UIMaxMatch3LevelPopup maxMatch3LevelPopup = UIMainController.Instance.GetWindow<UIMaxMatch3LevelPopup>("MaxMatch3LevelPopup");
                maxMatch3LevelPopup.OpenPopup(UIMaxMatch3LevelPopup.BlockProgressType.Level, x =>
                {

                });
            }
        }
        else
        {
            StorageController.Instance.SaveAll(false);
            windowUi.OpenWindow(false);
            HideBottomElements();
        }
    }

    public void ShowDefaultPanel()
    {
        // Restores both the top and bottom HUD groups. The customize-building callbacks call it
        // when those windows close.
        ShowHUD();
    }

    public void OpenCutScene()
    {
        UICharacterDialogueWindow ui = UIMainController.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
        // The cutscene hides the whole HUD. It also closes the GameFUE window if that window is
        // open in any state other than Closed.
        ui.OpenCutScene();
        HideBottomElements();
        HideTopElements();

        var ui2 = UIMainController.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
        if (ui2 != null && ui2.CurrentState != WindowState.Closed)
            ui2.CloseWindow();
    }

    public void OpenCustomizeBuildingWindow(Building building, Action<PopupCallbackParameters> callback, bool freeCustomization = false)
    {
        UICustomizeBuildingWindow windowUi = UIMainController.Instance.GetWindow<UICustomizeBuildingWindow>("CustomizeBuilding");
        windowUi.OpenCustomizeBuildingWindow(building, x =>
        {
            // The caller's callback runs before the HUD comes back, so it sees the HUD still
            // hidden.
            callback.Invoke(x);
            ShowDefaultPanel();
        }, freeCustomization);
        HideBottomElements();
    }

    public void OpenCustomizeShopBuildingWindow(Building building, Action<PopupCallbackType> callback, bool freeCustomization = false)
    {
        UICustomizeBuildingShopWindow windowUi = UIMainController.Instance.GetWindow<UICustomizeBuildingShopWindow>("CustomizeBuildingShop");
        // The close callback is registered before the shop window is opened. On close, the
        // caller's callback runs first and then the full HUD returns.
        windowUi.OpenBuildingShopWindow(x =>
        {
            callback.Invoke(x);
            ShowDefaultPanel();
        });
        windowUi.OpenWindow();
        HideBottomElements();
    }

    public void OpenJournal()
    {
        // ForceOpenJournal below does the same thing without this guard, so it opens the journal
        // even while an action sequence is running.
        if (ActionManager.Instance.IsRunning)
        {
            return;
        }

        HideBottomElements();

        var win = UIMainController.Instance.GetWindow<UIQuestJournalWindow>("Journal");
        win.OpenWindow();
    }

    public void ForceOpenJournal()
    {
        HideBottomElements();

        var win = UIMainController.Instance.GetWindow<UIQuestJournalWindow>("Journal");
        win.OpenWindow();
    }

    public void OnLanguageSwitch()
    {
        // Skipped when no game controller exists. Of the texts shown here, only the full-hearts
        // label is localized, so only the hearts display is refreshed.
        if(!GameController.HasInstance)
        {
            return;
        }

        UpdateHeartsCount();
    }

    public void ShowHUD()
    {
        ShowBottomElements();
        ShowTopElements();
    }

    public void HideHUD()
    {
        HideBottomElements();
        HideTopElements();
    }

    public void ShowHUDElements()
    {
        hudElements.SetActive(true);
        // Both methods re-evaluate the extra Match3 button, but only showing also refreshes the
        // level label.
        UpdateMatch3Button();
        UpdateLevelMatch3();
    }

    public void HideHUDElements()
    {
        hudElements.SetActive(false);
        UpdateMatch3Button();
    }

    public void UpdateElements()
    {
        // Currency items have to be generated before they are counted, because
        // UpdateCurrencysCount walks currencyController.items.
        currencyController.GenerateCurrency(this);

        UpdateCurrencysCount();
        UpdateLevelMatch3();
       
        // The current infinite-lives state is replayed through the event handler so that the icon,
        // count and timer all match it.
        OnInfiniteLivesChanged(GameController.Instance.IsInfiniteLives);
        _gpButton.SetActive(GooglePlayButton());
        UpdateMatch3Button();
    }

    private void UpdateLevelMatch3()
    {
        levelMatch3TextElement.text = GameController.Instance.GetMatch3Level().ToString();
    }

    private void OnInfiniteLivesChanged(bool infiniteLives)
    {
        // The infinity icon and the hearts count are mutually exclusive, and the timer text then
        // shows the matching countdown.
        infinityLivesIcon.gameObject.SetActive(infiniteLives);
        heartsCountTextElement.gameObject.SetActive(!infiniteLives);

        if (infiniteLives)
        {
            UpdateInfinityLives();
        }
        else
        {
            UpdateHeartsCount();
        }
    }

    private void UpdateInfinityLives()
    {
        if (GameController.HasInstance)
        {
            // Stopping the timer first drops any running heart-recovery callback before the
            // infinite-lives countdown starts ticking once per second.
            timerUpdater.StopUpdater();
            timerUpdater.StartUpdater(() =>
            {
                heartsTimerTextElement.text = GetInfinityLivesTimeLeftString();
            }, 1f);
        }
    }

    private void UpdateHeartsCount()
    {
        if (GameController.HasInstance)
        {
            heartsCountTextElement.text = GameController.Instance.GetHearts().ToString();

            // Below the limit, the timer shows the time until the next heart every second. At the
            // limit the timer stops and the localized "full" text is shown instead.
            if (!GameController.Instance.IsHeartsLimitReached())
            {
                timerUpdater.StopUpdater();
                timerUpdater.StartUpdater(() =>
                {
                    heartsTimerTextElement.text = GetHeartRecoveryTimeLeftString();
                }, 1f);
            }
            else
            {
                timerUpdater.StopUpdater();
                heartsTimerTextElement.text = Language.Get("HUD.HeartsFull", "Common");
            }
        }
    }

    private string GetInfinityLivesTimeLeftString()
    {
        return GetTimeFormat(GameController.Instance.GetInfinityLivesTimeLeft());
    }

    private string GetHeartRecoveryTimeLeftString()
    {
        return GetTimeFormat(GameController.Instance.GetHeartRecoveryTimeLeft());
    }

    private string GetTimeFormat(int seconds)
    {
        // Under an hour the hours field is dropped. For example, 125 seconds gives 02:05 and 3725
        // seconds gives 01:02:05. TimeSpan.Hours wraps at 24, so 90000 seconds, which is 25 hours,
        // shows as 01:00:00.
        TimeSpan timeSpan = new TimeSpan(0, 0, seconds);

        if (timeSpan.Hours == 0)
        {
            return string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
        }

        return string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    private void UpdateCurrencysCount()
    {
        // Currencies the player has none of are hidden. The rest are shown with their current
        // amount.
        foreach (KeyValuePair<int, UICurrencyItem> item in currencyController.items)
        {
            if (GameController.Instance.HasCurrency(item.Value.type))
            {
                item.Value.gameObject.SetActive(true);
                item.Value.SetText(GameController.Instance.GetCurrency(item.Value.type).ToString());
            }
            else
            {
                item.Value.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateCurrencyCount(SoftCurrencyType type)
    {
        currencyController.GetCurrencyItem(type).SetText(GameController.Instance.GetCurrency(type).ToString());
    }

    private void UpdateCoinsCount()
    {
        // Coins and stars go through the same per-type update used by the typed currency event.
        UpdateCurrencyCount(SoftCurrencyType.Coins);
    }

    private void UpdateStarsCount()
    {
        UpdateCurrencyCount(SoftCurrencyType.Stars);
    }

    private void PlayCoinAnimation()
    {
        UICurrencyItem item = currencyController.GetCurrencyItem(SoftCurrencyType.Coins);
        Vector3 startPosition = item.GetIconTransform().localPosition;

        Vector3 endPosition = item.GetIconTransform().localPosition;
        // The middle point lies a quarter of the way along x and halfway along y. For example,
        // start (0,0) and end (100,200) give a middle point of (25,100).
        Vector3 middlePosition = new Vector3(((endPosition.x - startPosition.x) / 4) + startPosition.x, startPosition.y + (endPosition.y - startPosition.y) / 2);

        Vector3[] path = new Vector3[] { startPosition, middlePosition, endPosition };

        Transform rewardedCoinsAnimation = item.transform;
        rewardedCoinsAnimation.gameObject.SetActive(true);

        // The Catmull-Rom tween runs for one second after a one-second delay, and the animated
        // object is hidden when it finishes.
        rewardedCoinsAnimation.DOLocalPath(path, 1, PathType.CatmullRom).SetDelay(1).OnComplete(() =>
        {
            rewardedCoinsAnimation.gameObject.SetActive(false);
        });

        LastMoneyChange = 0;
    }

    private void PlayStarAnimation()
    {
        Vector3 startPosition = currencyController.GetCurrencyItem(SoftCurrencyType.Stars).GetIconTransform().localPosition;

        Vector3 endPosition = currencyController.GetCurrencyItem(SoftCurrencyType.Stars).GetIconTransform().localPosition;
        Vector3 middlePosition = new Vector3(((endPosition.x - startPosition.x) / 4) + startPosition.x, startPosition.y + (endPosition.y - startPosition.y) / 2);

        Vector3[] path = new Vector3[] { startPosition, middlePosition, endPosition };

        // The star version animates the item's rewardedAnimation transform rather than the item
        // itself.
        Transform rewardedStarsAnimation = currencyController.GetCurrencyItem(SoftCurrencyType.Stars).rewardedAnimation;
        rewardedStarsAnimation.gameObject.SetActive(true);

        rewardedStarsAnimation.DOLocalPath(path, 1, PathType.CatmullRom).SetDelay(1).OnComplete(() =>
        {
            rewardedStarsAnimation.gameObject.SetActive(false);
        });

        LastKeysChange = 0;
    }

    private void OnProgressLoaded(GameEventArgs args)
    {
        // Loading progress rebuilds the whole HUD, the same as a soft reset.
        UpdateElements();
    }

    private void OnHeartsChanged(ValueChangedArgs<int> args)
    {
        UpdateHeartsCount();
    }

    private void OnCoinsChanged(SoftCurrencyType type, ValueChangedArgs<int> args)
    {
        // This handler serves the typed currency event and updates only the currency it names.
        UpdateCurrencyCount(type);
    }

    private void OnCoinsChanged(ValueChangedArgs<int> args)
    {
        // This handler serves the untyped coin event and always updates coins.
        UpdateCoinsCount();
    }

    private void OnStarsChanged(ValueChangedArgs<int> args)
    {
        UpdateStarsCount();
    }

    public void HideClouds()
    {
        // Each cloud manager object is simply toggled, with no animation.
        for (int i = 0; i < cloudManagers.Count; ++i)
        {
            cloudManagers[i].SetActive(false);
        }
    }

    public void ShowClouds()
    {
        for (int i = 0; i < cloudManagers.Count; ++i)
        {
            cloudManagers[i].SetActive(true);
        }
    }

    public void HideBottomElements()
    {
        // The bottom group is the journal and Match3 buttons, which animate out, plus the event
        // notifications, the notification panel and the clouds. ShowBottomElements reverses each
        // of these steps.
        journalButtonAnimation.HideElement();
        eventNotificationController.HideNotifications();
        match3LevelButtonAnimation.HideElement();
        notificationsPanel.gameObject.SetActive(false);
        HideClouds();
    }

    public void ShowBottomElements()
    {
        journalButtonAnimation.ShowElement();
        eventNotificationController.ShowNotifications();
        match3LevelButtonAnimation.ShowElement();
        notificationsPanel.gameObject.SetActive(true);
        ShowClouds();
    }

    private void HideTopElements()
    {
        topElementsAnimation.HideElement();
    }

    private void ShowTopElements()
    {
        topElementsAnimation.ShowElement();
    }

    protected virtual void AnimationsCompleted()
    {
        // The delegate is copied to a local before it is invoked. Clearing the event afterwards
        // drops every subscriber, including any added by a handler during this call.
        var calls = OnAnimationsCompleted;
        if (calls != null)
        {
            calls.Invoke();
        }

        OnAnimationsCompleted = null;
    }

    /// <summary>
    /// Возвращает значение, которое задается через переменную, и отвечает за отображение кнопки.
    /// </summary>
    protected bool GooglePlayButton()
    {
        // Reads the value from the controller's settings rather than the field cached by
        // OnGameStart, so it does not depend on OnGameReady having fired before UpdateElements
        // runs.
        return GameController.Instance.GameSettings.googlePlayButton;
    }

}
