/*
 * Mirrors GameController's hearts, coins, stars, other currencies and infinite-lives state into
 * HUD text while the component is enabled, and gives the rest of the game a static API for driving
 * the match-3 level HUD. Through that API callers set the level number, moves, time, score fill
 * and collect-task slots, and slide panels in and out through tween-move animations. Level, moves
 * and time are also kept in static fields, so setters record values even when no HUD instance
 * exists. Some static methods return quietly without an instance; others use Instance directly.
 * The task panel flow hides the HUD, opens the panel and schedules HideTaskPanel, which brings the
 * HUD and the field back.
 */
using System;
using DG.Tweening;
using Match3Engine;
using Match3Engine.Core.EventSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Derives from MonoSingleton so the static methods below reach the single scene instance through
/// MonoSingleton&lt;HUDController&gt;.Instance.
/// </summary>
public class HUDController : MonoSingleton<HUDController>
{
    /// <summary>
    /// OnEnable fills its items with the current amounts, and change events then keep them updated.
    /// </summary>
    public UICurrencyController currencyController;
    public TMP_Text heartsCountTextElement;
    /// <summary>
    /// Shows one of three things: the countdown until infinite lives end, the countdown to the next
    /// heart, or the localized "hearts full" text.
    /// </summary>
    public TMP_Text heartsTimerTextElement;

    public GameObject ShufflePopup;
    public GameObject ExplosionChainPopup;

    /// <summary>
    /// Drives the repeating refresh of heartsTimerTextElement; every StartUpdater call here is
    /// preceded by StopUpdater so only one countdown writes the text at a time.
    /// </summary>
    public UIUpdater timerUpdater;

    /// <summary>
    /// Show/HideElement on these slide their panels; ShowHUD/HideHUD and
    /// ShowInventory/HideInventory toggle them in groups.
    /// </summary>
    public UITweenMoveAnimation ProgressPanelTrans;
    public UITweenMoveAnimation EnergyPanelTrans;
    public UITweenMoveAnimation BoosterPanelTrans;
    public UITweenMoveAnimation SettingsPanelTrans;
    public UITweenMoveAnimation UserPanelTrans;

    public UITweenMoveAnimation BoughtBoosterPanelTrans;
    /// <summary>
    /// Its IsReady flag decides whether ShowHUD also slides BoughtBoosterPanelTrans in.
    /// </summary>
    public UIBoughtBoosterPanel BoughtBoosterPanel;

    public UILevelProgressPanel ProgressPanel;

    public EnergyBar EnergyBarSlider;
    public HammerBoosterButton hammerButton;
    public Toggle PauseButton;
    public Button QuitButton;
    public Button BoosterButton;

    /// <summary>
    /// Overlay toggled by BlurSlots and UnblurSlots.
    /// </summary>
    public SpriteRenderer BlackCarpet;

    public UITweenMoveAnimationWithDisable characterWin;
    public UITweenMoveAnimationWithDisable characterLose;

    public Image infinityLivesIcon;

    public UITweenMoveAnimationWithDisable SkipEndButtonTrans;

    #region Settings

    /// <summary>
    /// Setters write these before checking for an instance, so the value survives a missing HUD;
    /// GetMovesCount reads moves back.
    /// </summary>
    protected static int level;
    protected static int score;
    protected static int moves;
    protected static float timeLeft;

    /// <summary>
    /// Record the last Show/Hide call for the inventory and HUD panel groups; they are set before
    /// the animations run, not when they finish.
    /// </summary>
    public bool inventory;
    public bool hud;

    public RectTransform SpecialItemsRoot;

    #endregion

    #region Private

    protected UIGameWindow m_GameWindow;
    private static Coroutine currScoreAddCoroutine;

    /// <summary>
    /// Set by ShowTaskPanel and cleared by mHideTaskPanel; being non-null means the task panel is
    /// open.
    /// </summary>
    private static UITaskPanelWindow _taskPanelWindow;

    #endregion

    #region EventHandlers

    /// <summary>
    /// Returns early when no GameController exists, and OnDisable has the same guard, so
    /// subscribing and unsubscribing stay paired. The game window's own HUD elements are hidden
    /// here and shown again in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        if (!MonoSingleton<GameController>.HasInstance)
        {
            return;
        }

        m_GameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        m_GameWindow.HideHUDElements();

        // Called directly so the icon or count visibility and the right countdown are set before
        // any change event arrives.
        OnInfiniteLivesChanged(MonoSingleton<GameController>.Instance.IsInfiniteLives);

        MonoSingleton<GameController>.Instance.HeartsChanged += OnHeartsChanged;
        MonoSingleton<GameController>.Instance.CoinsChanged += OnCoinsChanged;
        MonoSingleton<GameController>.Instance.StarsChanged += OnStarsChanged;

        MonoSingleton<GameController>.Instance.OnIsInfiniteLivesChange += OnInfiniteLivesChanged;

        // Items are generated first. Each one then gets its current amount passed as both Old and
        // New, so the text is correct without waiting for a change.
        currencyController.GenerateCurrency();
        foreach (var pair in currencyController.items)
        {
            SoftCurrencyType type = pair.Value.type;
            ValueChangedArgs<int> args = new ValueChangedArgs<int>();
            args.Old = MonoSingleton<GameController>.Instance.GetCurrency(type);
            args.New = MonoSingleton<GameController>.Instance.GetCurrency(type);
            OnCurrencyChanged(args, type);
        }
    }

    /// <summary>
    /// HideInventory at the end uses Instance without a check.
    /// </summary>
    protected void OnDisable()
    {
        if (!MonoSingleton<GameController>.HasInstance) return;

        MonoSingleton<GameController>.Instance.HeartsChanged -= OnHeartsChanged;
        MonoSingleton<GameController>.Instance.CoinsChanged -= OnCoinsChanged;
        MonoSingleton<GameController>.Instance.StarsChanged -= OnStarsChanged;

        MonoSingleton<GameController>.Instance.OnIsInfiniteLivesChange -= OnInfiniteLivesChanged;

        if (m_GameWindow)
        {
            m_GameWindow.ShowHUDElements();
        }

        HideInventory();
    }

    private void OnHeartsChanged(ValueChangedArgs<int> args)
    {
        UpdateHeartsCount();
    }

    /// <summary>
    /// Only args.New is used; the old value is ignored, as in the coin and star handlers.
    /// </summary>
    private void OnCurrencyChanged(ValueChangedArgs<int> args, SoftCurrencyType type)
    {
        currencyController.GetCurrencyItem(type).SetText(args.New.ToString());
    }

    private void OnCoinsChanged(ValueChangedArgs<int> args)
    {
        currencyController.GetCurrencyItem(SoftCurrencyType.Coins).SetText(args.New.ToString());
    }

    private void OnStarsChanged(ValueChangedArgs<int> args)
    {
        currencyController.GetCurrencyItem(SoftCurrencyType.Stars).SetText(args.New.ToString());
    }

    /// <summary>
    /// Exactly one of the infinity icon and the heart count is visible. The branch then picks which
    /// countdown feeds the timer text.
    /// </summary>
    private void OnInfiniteLivesChanged(bool infiniteLives)
    {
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

    /// <summary>
    /// Stopping first replaces any running heart-recovery countdown, so the two callbacks never
    /// both write the timer text.
    /// </summary>
    private void UpdateInfinityLives()
    {
        if (MonoSingleton<GameController>.HasInstance)
        {
            timerUpdater.StopUpdater();
            timerUpdater.StartUpdater(() => { heartsTimerTextElement.text = GetInfinityLivesTimeLeftString(); }, 1);
        }
    }

    /// <summary>
    /// Writes the heart count, then either restarts the recovery countdown or, when the heart limit
    /// is reached, stops the updater and shows the localized full text.
    /// </summary>
    private void UpdateHeartsCount()
    {
        if (MonoSingleton<GameController>.HasInstance)
        {
            heartsCountTextElement.text = MonoSingleton<GameController>.Instance.GetHearts().ToString();

            if (!MonoSingleton<GameController>.Instance.IsHeartsLimitReached())
            {
                timerUpdater.StopUpdater();
                timerUpdater.StartUpdater(() => { heartsTimerTextElement.text = GetHeartRecoveryTimeLeftString(); },
                    1);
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
        return GetTimeFormat(MonoSingleton<GameController>.Instance.GetInfinityLivesTimeLeft());
    }

    private string GetHeartRecoveryTimeLeftString()
    {
        return GetTimeFormat(MonoSingleton<GameController>.Instance.GetHeartRecoveryTimeLeft());
    }

    /// <summary>
    /// Builds a TimeSpan from the seconds and drops the hours field when it is zero. For example,
    /// 125 gives 0:02:05 and prints "02:05", while 3725 prints "01:02:05". TimeSpan.Hours runs 0–23
    /// and days are not printed, so 90000 seconds (1 day 1 hour) prints "01:00:00".
    /// </summary>
    private string GetTimeFormat(int seconds)
    {
        // Create a TimeSpan object to convert seconds to timestamp values
        TimeSpan ts = new TimeSpan(0, 0, seconds);

        // Return format '00:00'
        if (ts.Hours == 0)
        {
            return string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
        }

        // Return format '00:00:00'
        return string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
    }

    #endregion

    #region Public Static API

    // Buttons

    public static void DisableButtons()
    {
        if (MonoSingleton<HUDController>.HasInstance)
        {
            MonoSingleton<HUDController>.Instance.PauseButton.isOn = false;
            MonoSingleton<HUDController>.Instance.PauseButton.interactable = false;
            MonoSingleton<HUDController>.Instance.QuitButton.interactable = false;
            DisableBoosterButton();
        }
    }

    public static void EnableButtons()
    {
        if (MonoSingleton<HUDController>.HasInstance)
        {
            MonoSingleton<HUDController>.Instance.PauseButton.interactable = true;
            MonoSingleton<HUDController>.Instance.QuitButton.interactable = true;
            EnableBoosterButton();
        }
    }

    /// <summary>
    /// Stops every coroutine on the HUD, empties the energy bar and zeroes the displayed level and
    /// moves. The static level and moves fields keep their values.
    /// </summary>
    public static void ResetToInitialState()
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.StopAllCoroutines();
            MonoSingleton<HUDController>.Instance.EnergyBarSlider.SetFilled(0);

            MonoSingleton<HUDController>.Instance.ProgressPanel.SetLevelNum(0);
            MonoSingleton<HUDController>.Instance.ProgressPanel.SetMovesCount(0);
            MonoSingleton<HUDController>.Instance.ProgressPanel.ResetAll();
        }
    }

    public static void ResetProgress()
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.ProgressPanel.ResetAll();
        }
    }

    public static EnergyBar GetEnergyBar()
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            return MonoSingleton<HUDController>.Instance.EnergyBarSlider;
        }

        return null;
    }


    /// <summary>
    /// Shows the overlay and tints every sprite renderer under each cached Water item to 30% grey
    /// at full alpha. UnblurSlots sets them to white rather than to a saved color.
    /// </summary>
    public void BlurSlots()
    {
        BlackCarpet.gameObject.SetActive(true);
        if (FieldAssistant.main.HasCachedItems(typeof(Water)))
        {
            Color color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
            foreach (MonoBehaviour monoBehavior in FieldAssistant.main.GetCachedItems(typeof(Water)))
            {
                foreach (SpriteRenderer spriteRenderer in monoBehavior.GetComponentsInChildren<SpriteRenderer>())
                {
                    spriteRenderer.color = color;
                }
            }
        }
    }

    public void UnblurSlots()
    {
        BlackCarpet.gameObject.SetActive(false);
        if (FieldAssistant.main.HasCachedItems(typeof(Water)))
        {
            foreach (MonoBehaviour monoBehavior in FieldAssistant.main.GetCachedItems(typeof(Water)))
            {
                foreach (SpriteRenderer spriteRenderer in monoBehavior.GetComponentsInChildren<SpriteRenderer>())
                {
                    spriteRenderer.color = Color.white;
                }
            }
        }
    }


    /// <summary>
    /// Stores the number statically, then forwards it to the progress panel when a HUD exists.
    /// </summary>
    public static void SetLevelNum(int levelNum)
    {
        level = levelNum;
        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.ProgressPanel.SetLevelNum(levelNum);
        }
    }

    /// <summary>
    /// The alerts glow is on for any count of 5 or less: 6 turns it off, while 5, 0 or a negative
    /// count turn it on.
    /// </summary>
    public static void SetMovesCount(int count)
    {
        moves = count;
        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.ProgressPanel.SetMovesCount(count);
            MonoSingleton<HUDController>.Instance.ProgressPanel.AlertsGlow.SetActive(count <= 5);
        }
    }

    public static int GetMovesCount()
    {
        return moves;
    }

    public static void SetTimeLeft(float time)
    {
        timeLeft = time;
        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.ProgressPanel.SetTimeLeft(timeLeft);
        }
    }

    public static void SetTimeLimitMode(bool enabled)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.ProgressPanel.SetTimeLimitMode(enabled);
        }
    }


    /// <summary>
    /// Creates a slot for the chip id and starts it at 0 collected out of needChips. The overload
    /// without needChips calls the single-argument SetData instead.
    /// </summary>
    public static void AddSlotToCollectPanel(int chipId, int needChips)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            UICollectTaskInfo slot = MonoSingleton<HUDController>.Instance.ProgressPanel.AddSlot(chipId);
            slot.SetData(0, needChips);
        }
    }

    public static void AddSlotToCollectPanel(int chipId)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            UICollectTaskInfo slot = MonoSingleton<HUDController>.Instance.ProgressPanel.AddSlot(chipId);
            slot.SetData(0);
        }
    }

    /// <summary>
    /// Returns null either when no HUD exists or when the id has no slot; the nullable type lets
    /// callers tell that apart from a real position.
    /// </summary>
    public static Vector3? GetCollectPanelSlotPos(int id)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            UICollectTaskInfo slot = MonoSingleton<HUDController>.Instance.ProgressPanel.GetSlot(id);
            if (slot != null)
            {
                return slot.GetPos();
            }
        }

        return null;
    }

    /// <summary>
    /// Expects the slot for this id to have been created by AddSlotToCollectPanel first.
    /// </summary>
    public static void SetCollectPanelSlotData(int id, int count, int need)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            UICollectTaskInfo slot = MonoSingleton<HUDController>.Instance.ProgressPanel.GetSlot(id);
            slot.SetData(count, need);
        }
    }

    public static void SetCollectPanelSlotData(int id, int count)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            UICollectTaskInfo slot = MonoSingleton<HUDController>.Instance.ProgressPanel.GetSlot(id);
            slot.SetData(count);
        }
    }

    /// <summary>
    /// Only sets the energy bar's fill; nothing is stored in the static fields.
    /// </summary>
    public static void SetScore(float score)
    {
        if (MonoSingleton<HUDController>.Instance != null)
        {
            MonoSingleton<HUDController>.Instance.EnergyBarSlider.SetFilled(score);
        }
    }

    /// <summary>
    /// Activates the popup, sets its rotation to 224° about z, then rotates back to zero and scales
    /// to 1 over 0.6 s. Join runs both tweens in parallel. The starting scale is whatever the
    /// previous hide left, 0.01 after HideShufflePopup.
    /// </summary>
    public static void ShowShufflePopup()
    {
        if (MonoSingleton<HUDController>.Instance)
        {
            MonoSingleton<HUDController>.Instance.ShufflePopup.SetActive(true);
            Sequence seq = DOTween.Sequence();
            MonoSingleton<HUDController>.Instance.ShufflePopup.transform.rotation = Quaternion.AngleAxis(224, Vector3.forward);
            seq.Append(MonoSingleton<HUDController>.Instance.ShufflePopup.transform.DORotate(Vector3.zero, 0.6f, RotateMode.Fast));
            seq.Join(MonoSingleton<HUDController>.Instance.ShufflePopup.transform.DOScale(1, 0.6f));
        }
    }

    /// <summary>
    /// Reverses the show tween, rotating to 224° and shrinking to 0.01 together, and deactivates
    /// the popup only once the sequence completes.
    /// </summary>
    public static void HideShufflePopup()
    {
        if (MonoSingleton<HUDController>.Instance)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(MonoSingleton<HUDController>.Instance.ShufflePopup.transform.DORotate(Vector3.forward * 224, 0.6f, RotateMode.Fast));
            seq.Join(MonoSingleton<HUDController>.Instance.ShufflePopup.transform.DOScale(0.01f, 0.6f));
            seq.OnComplete(() =>
            {
                MonoSingleton<HUDController>.Instance.ShufflePopup.SetActive(false);
            });
        }
    }


    /// <summary>
    /// Each call instantiates a new popup under the UI windows root with worldPositionStays false.
    /// Z is zeroed before the position and chain length are passed to the popup's tween, which then
    /// shows it.
    /// </summary>
    public static void ShowExplosionChainPopup(Vector3 pos, int length)
    {
        if (MonoSingleton<HUDController>.Instance)
        {
            GameObject explosion = Instantiate(MonoSingleton<HUDController>.Instance.ExplosionChainPopup, MonoSingleton<UIMainController>.Instance.windowsRoot, false);
            var uiExplosionChainPopupTween = explosion.GetComponent<UIExplosionChainPopupTween>();
            pos.z = 0;
            uiExplosionChainPopupTween.pos = pos;
            uiExplosionChainPopupTween.length = length;
            uiExplosionChainPopupTween.ShowElement();
        }
    }

    /// <summary>
    /// Fetches the task window and initialises the field camera. The HUD is hidden before the
    /// window opens with the level's tasks, and HideTaskPanel is scheduled after the window's
    /// autoHideDelay.
    /// </summary>
    public void ShowTaskPanel(int levelNum)
    {
        _taskPanelWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UITaskPanelWindow>("TaskPanel");
        MonoSingleton<FieldCamera>.Instance.InitField();

        HideHUD();

        _taskPanelWindow.SetData(LevelLoadController.GetLevelTasks(levelNum));
        _taskPanelWindow.OpenWindow();

        // The callback is created once and the same delegate is reused on every call.
        if (hideTaskPanelCallback == null)
        {
            hideTaskPanelCallback = () => { HideTaskPanel(); };
        }

        InvokeHelper.Invoke(hideTaskPanelCallback, _taskPanelWindow.autoHideDelay);
    }

    private static System.Action hideTaskPanelCallback = null;

    /// <summary>
    /// Needs both singletons. mHideTaskPanel does nothing when no window is open, so a second call
    /// closes nothing, but ShowField still runs each time.
    /// </summary>
    public static void HideTaskPanel()
    {
        if (MonoSingleton<HUDController>.HasInstance && MonoSingleton<FieldCamera>.HasInstance)
        {
            MonoSingleton<HUDController>.Instance.mHideTaskPanel();
            MonoSingleton<FieldCamera>.Instance.ShowField();
        }
    }

    private void mHideTaskPanel()
    {
        // Clearing the reference after closing makes a later call skip the ShowHUD and CloseWindow
        // steps.
        if (_taskPanelWindow)
        {
            ShowHUD();
            _taskPanelWindow.CloseWindow();
            _taskPanelWindow = null;
        }
    }

    /// <summary>
    /// Sets the flag and slides in the user and settings panels; there is no instance check.
    /// </summary>
    public static void ShowInventory()
    {
        MonoSingleton<HUDController>.Instance.inventory = true;
        MonoSingleton<HUDController>.Instance.UserPanelTrans.ShowElement();
        MonoSingleton<HUDController>.Instance.SettingsPanelTrans.ShowElement();
    }

    public static void HideInventory()
    {
        MonoSingleton<HUDController>.Instance.inventory = false;
        MonoSingleton<HUDController>.Instance.UserPanelTrans.HideElement();
        MonoSingleton<HUDController>.Instance.SettingsPanelTrans.HideElement();
    }

    /// <summary>
    /// happy selects the win character, otherwise the lose character.
    /// </summary>
    public static void ShowAlice(bool happy)
    {
        if (happy)
        {
            MonoSingleton<HUDController>.Instance.characterWin.ShowElement();
        }
        else
        {
            MonoSingleton<HUDController>.Instance.characterLose.ShowElement();
        }
    }

    public static void HideAlice(bool happy)
    {
        if (happy)
        {
            MonoSingleton<HUDController>.Instance.characterWin.HideElement();
        }
        else
        {
            MonoSingleton<HUDController>.Instance.characterLose.HideElement();
        }
    }

    public static void HideAllAlice()
    {
        if (!MonoSingleton<HUDController>.HasInstance)
        {
            return;
        }

        MonoSingleton<HUDController>.Instance.characterWin.HideElement();
        MonoSingleton<HUDController>.Instance.characterLose.HideElement();
    }

    /// <summary>
    /// Hides both characters with UIAnimationMode.Immediate instead of the default animation.
    /// </summary>
    public static void HideAliceImmediately()
    {
        MonoSingleton<HUDController>.Instance.characterWin.HideElement(UIAnimationMode.Immediate);
        MonoSingleton<HUDController>.Instance.characterLose.HideElement(UIAnimationMode.Immediate);
    }

    /// <summary>
    /// The lighting and booster panels slide in only when GameController reports their booster
    /// unlocked, or unconditionally when no GameController exists. The bought-booster panel appears
    /// only when it is ready.
    /// </summary>
    public static void ShowHUD()
    {
        MonoSingleton<HUDController>.Instance.hud = true;
        MonoSingleton<HUDController>.Instance.ProgressPanelTrans.ShowElement();
        ShowLightingButton();
        MonoSingleton<HUDController>.Instance.SettingsPanelTrans.ShowElement();
        ShowBoosterButton();

        if (MonoSingleton<HUDController>.Instance.BoughtBoosterPanel.IsReady)
        {
            MonoSingleton<HUDController>.Instance.BoughtBoosterPanelTrans.ShowElement();
        }
    }

    /// <summary>
    /// HideHUD hides the bought-booster panel regardless of its readiness, unlike ShowHUD.
    /// </summary>
    public static void HideHUD()
    {
        if (!MonoSingleton<HUDController>.HasInstance)
        {
            return;
        }

        MonoSingleton<HUDController>.Instance.hud = false;
        MonoSingleton<HUDController>.Instance.ProgressPanelTrans.HideElement();
        HideLightingButton();
        MonoSingleton<HUDController>.Instance.SettingsPanelTrans.HideElement();
        HideBoosterButton();
        MonoSingleton<HUDController>.Instance.BoughtBoosterPanelTrans.HideElement();
    }

    public static void ShowWin()
    {
        MonoSingleton<HUDController>.Instance.characterWin.ShowElement();
    }

    public static void ShowLose()
    {
        MonoSingleton<HUDController>.Instance.characterLose.ShowElement();
    }

    /// <summary>
    /// locked disables the hammer button and unlocked enables it.
    /// </summary>
    public static void HiddenLockBoosterButton(bool locked)
    {
        if (locked)
        {
            MonoSingleton<HUDController>.Instance.hammerButton.Disable();
        }
        else
        {
            MonoSingleton<HUDController>.Instance.hammerButton.Enable();
        }
    }

    public static void ShowLightingButton()
    {
        if (MonoSingleton<GameController>.HasInstance)
        {
            if (!MonoSingleton<GameController>.Instance.IsBoosterLocked(BoosterType.OrangeLighting))
            {
                MonoSingleton<HUDController>.Instance.EnergyPanelTrans.ShowElement();
            }
        }
        else
        {
            MonoSingleton<HUDController>.Instance.EnergyPanelTrans.ShowElement();
        }
    }

    public static void HideLightingButton()
    {
        MonoSingleton<HUDController>.Instance.EnergyPanelTrans.HideElement();
    }

    /// <summary>
    /// When the hammer booster is locked, the button's interactable state is left as it was rather
    /// than set to false. Inside the branch the assigned value is true. Without a GameController
    /// the button is always made interactable.
    /// </summary>
    public static void EnableBoosterButton()
    {
        if (MonoSingleton<GameController>.HasInstance)
        {
            if (!MonoSingleton<GameController>.Instance.IsBoosterLocked(BoosterType.Hammer))
            {
                MonoSingleton<HUDController>.Instance.BoosterButton.interactable =
                    !MonoSingleton<GameController>.Instance.IsBoosterLocked(BoosterType.Hammer);
            }
        }
        else
        {
            MonoSingleton<HUDController>.Instance.BoosterButton.interactable = true;
        }
    }

    public static void DisableBoosterButton()
    {
        MonoSingleton<HUDController>.Instance.BoosterButton.interactable = false;
    }

    public static void ShowBoosterButton()
    {
        if (MonoSingleton<GameController>.HasInstance)
        {
            if (!MonoSingleton<GameController>.Instance.IsBoosterLocked(BoosterType.Hammer))
            {
                MonoSingleton<HUDController>.Instance.BoosterPanelTrans.ShowElement();
            }
        }
        else
        {
            MonoSingleton<HUDController>.Instance.BoosterPanelTrans.ShowElement();
        }
    }

    public static void HideBoosterButton()
    {
        MonoSingleton<HUDController>.Instance.BoosterPanelTrans.HideElement();
    }

    /// <summary>
    /// Finds the HammerBoosterButton under the booster panel rather than using the hammerButton
    /// field.
    /// </summary>
    public static void RefreshBoosterButton()
    {
        MonoSingleton<HUDController>.Instance.BoosterPanelTrans
            .GetComponentInChildren<HammerBoosterButton>()
            .Refresh();
    }

    public static void DeselectBoosterButton()
    {
        MonoSingleton<HUDController>.Instance.BoosterPanelTrans
            .GetComponentInChildren<HammerBoosterButton>()
            .DeselectBooster();
    }

    /// <summary>
    /// Uses GameController.Instance without a check. The button slides in only when the game
    /// settings' skipEndButton flag is set.
    /// </summary>
    public static void ShowSkipEndButton()
    {
        if(MonoSingleton<GameController>.Instance.GameSettings.skipEndButton)
        {
            MonoSingleton<HUDController>.Instance.SkipEndButtonTrans.ShowElement();
        }      
    }

    public static void HideSkipEndButton()
    {
        MonoSingleton<HUDController>.Instance.SkipEndButtonTrans.HideElement();            
    }

    /// <summary>
    /// Acts only while the skip button is shown. It hides the button, then notifies
    /// ISkipRewardEventHandler subscribers through EventManager.
    /// </summary>
    public void OnSkipEndButtonClick()
    {
        if (MonoSingleton<HUDController>.Instance.SkipEndButtonTrans.isElementShown)
        {
            HideSkipEndButton();
            EventManager.Notify<ISkipRewardEventHandler>(handler => { handler.OnSkipReward(); });
           
        }
    }
    #endregion
}
