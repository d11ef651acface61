/*
 * Runs the out-of-moves popup. SetData rebuilds the task progress rows and the offered product
 * pack, picking the child pack by fail count and showing either its price or a free label. The buy
 * buttons use that pack, notify move handlers, record the spend and close the window as accepted.
 * Closing instead counts a fail and hands Exit or ForceExit to the level logic. SetData must run
 * before either buy button, since both read m_ProductsPack and m_FailNumber.
 */
using System;
using System.Collections.Generic;
using Match3Engine;
using Match3Engine.Core.EventSystem;
using Products;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class UIOutOfMovesWindow : UIPopupWindow {
    
    /// <summary>
    /// Localization key in the Common table for the free price label.
    /// </summary>
    private const string FREE = "FUEaddStepsFree";
    [Header(nameof(UIOutOfMovesWindow))]
    public RectTransform PlayButtonTransform;
    public Transform TaskItemsContainer;
    public Transform BoostersContainer;
    public Transform PlusesContainer;
    public TMP_Text CoinsCount;
    public TMP_Text MovesInBonusCount;

    public GameObject Plus;
    public GameObject TaskItemTemplate;
    public GameObject BoostersPanel;

    protected List<UIBaseProduct> m_UIProducts = new List<UIBaseProduct>();
    protected List<GameObject> m_Pluses = new List<GameObject>();

    protected NestedProductsPackWithPrice m_ProductsPack;
    /// <summary>
    /// Index of the child pack chosen by SetData and used by the buy buttons.
    /// </summary>
    protected int m_FailNumber;

    [Constants("BuyIapSourceTypes")]
    [Header("Analytics")]
    public IntConstant buySourceTypeId;
    
    [Constants("BuyIapSources")]
    public IntConstant buySourceId;
    /// <summary>
    /// Read only when SetData writes the price label, so it must be set before SetData to take
    /// effect.
    /// </summary>
    private bool fueMode;

    public override void OpenWindow() {
        base.OpenWindow();
        HUDController.HideHUD();
        HUDController.ShowInventory();
        HUDController.ShowAlice(false);
    }

    public void SetFUEMode(bool fueMode) {
        this.fueMode = fueMode;
    }

    public UIOutOfMovesWindow SetData(List<CollectingTask> progress, int failNumber) {
        // Old task rows are destroyed before new ones are built, and tasks with a negative target
        // id get no row.
        foreach (Transform i in TaskItemsContainer) {
            Destroy(i.gameObject);
        }
        foreach (var task in progress) {
            if (task.TargetId < 0) {
                continue;
            }
            var instance = Instantiate(TaskItemTemplate, TaskItemsContainer, false);
            instance.GetComponent<UICollectTaskInfo>().SetIcon(task.TargetId);
            instance.GetComponent<UICollectTaskInfo>().SetData(task.Collected, task.Need);
        }
        for (var i = 0; i < m_UIProducts.Count; i++) {
            var packUi = m_UIProducts[i];
            // Pluses sit only between products, so there may be fewer pluses than products.
            if (i < m_Pluses.Count) {
                var plus = m_Pluses[i];
                Destroy(plus.gameObject);
            }
            
            Destroy(packUi.gameObject);
        }

        m_UIProducts.Clear();
        m_Pluses.Clear();
        m_ProductsPack = MonoSingleton<GameController>.Instance.ProductPackStorage.GetPack<NestedProductsPackWithPrice>("OutOfMovesProducts");
        if (m_ProductsPack) {
            // Fail numbers start at 1, so the first fail picks child pack 0; with three child
            // packs, fail 5 clamps to index 2 and fail 0 clamps to index 0.
            m_FailNumber = Mathf.Clamp(failNumber-1, 0, m_ProductsPack.ChildPacks.Count - 1);
            var pack = m_ProductsPack.ChildPacks[m_FailNumber];
            for (var i = 0; i < pack.Products.Count; i++) {
                var product = pack.Products[i];
                var ui = product.Source.GetUI();
                // Products with no UI get no card.
                if (!ui) {
                    continue;
                }
                var productUi = this.InstantiateClone(ui, BoostersContainer, Sibling.SetAsLastSibling);
                productUi.Origin = product;
                m_UIProducts.Add(productUi);
                if (i < pack.Products.Count-1 && Plus != null) {
                    var plus = this.InstantiateClone(Plus.transform, PlusesContainer, Sibling.SetAsLastSibling);
                    m_Pluses.Add(plus.gameObject);
                }
            }
            // Shows the free label in FUE mode or when the pack costs nothing; otherwise it shows
            // the numeric price.
            CoinsCount.text = !fueMode && pack.Price != 0 ? pack.Price.ToString() : Language.Get(FREE, "Common");
        }
        // Turning the panel off and on again re-runs OnDisable and OnEnable on it and its children
        // after the rebuild.
        BoostersPanel.SetActive(false);
        BoostersPanel.SetActive(true);
        return this;
    }
    
    /// <summary>
    /// Uses the chosen pack without spending coins, reports the move purchase with source code 8,
    /// records the price as spent and closes the window as accepted.
    /// </summary>
    public void ButtonAdvertisementAction() {
        if (MonoSingleton<GameController>.HasInstance) {
            var pack = m_ProductsPack.ChildPacks[m_FailNumber];
            pack.Use();
            // Tracking and notification happen only when the pack holds a moves product.
            var movesProduct = pack.Products.Find(x => x.Source is Match3MovesSource);
            if (movesProduct != null)
            {
                movesProduct.Track(8);
                EventManager.Notify<IMovesHandler>(x => x.BuyMovesDeal(pack.Price, movesProduct.Count,8));
                var trackData = new TrackCoinsData("OutOfMovesRefill", "match3");
                MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(pack.Price,trackData);
            }  
            HUDController.HideAlice(false);
            CloseWindow(new PopupCallbackParameters {
                CallbackType = PopupCallbackType.Accepted
            });
        }
    }
    
    public void ButtonPlayAction() {
        if (!IsWindowVisible()) {
            return;
        }
        if (MonoSingleton<GameController>.HasInstance) {
            var pack = m_ProductsPack.ChildPacks[m_FailNumber];
            // Coins are charged first. Only when TrySpendCoins succeeds is the pack used, reported
            // with source code 3 and the window closed as accepted.
            if (MonoSingleton<GameController>.Instance.TrySpendCoins(pack.Price)) {
                pack.Use();
                var movesProduct = pack.Products.Find(x => x.Source is Match3MovesSource);
                if (movesProduct != null) {
                    movesProduct.Track(3, pack.Price);
                    EventManager.Notify<IMovesHandler>(x => x.BuyMovesDeal(pack.Price, movesProduct.Count,3));
                    var trackData = new TrackCoinsData("OutOfMovesRefill", "match3");
                    MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(pack.Price,trackData);
                }
                HUDController.HideAlice(false);
                CloseWindow(new PopupCallbackParameters {
                    CallbackType = PopupCallbackType.Accepted
                });
            } else {
                // Without enough coins, the bank popup opens and this window stays open.
                var bankPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
                bankPopup.OpenPopup(buySourceTypeId, buySourceId, _ =>
                {
                    HUDController.ShowAlice(false);
                });
                HUDController.HideAlice(false);
            }
        }
    }

    public void ButtonCloseAction() {
        if (!IsWindowVisible()) {
            return;
        }
        // The stored fail count for this level and match3 type goes up by one before the exit
        // attempt.
        int matchFails = MonoSingleton<GameController>.Instance.GetMatch3Fails(LevelLoadController.LevelKey, LevelLoadController.Match3Type) + 1;
        MonoSingleton<GameController>.Instance.SetMatch3Fails(LevelLoadController.LevelKey, LevelLoadController.Match3Type, matchFails);
        // The last registered task logic decides how to leave, calling back either Exit or
        // ForceExit.
        EventManager.NotifyLast<IMatch3TaskLogic>(x => x.TryExitFromLevel(Exit, 
            ForceExit));
    }

    public void Exit()
    {
        // Ends analytics and the session, takes a heart and closes the window as denied. With at
        // least one heart left, it offers a retry and possibly the noob help window; otherwise it
        // quits the level.
        MonoSingleton<Match3AnalyiticsController>.Instance.EndMatch3(false);
        SessionAssistant.main.EndSession();
        MonoSingleton<GameController>.Instance.TrySubstractHeart();
        CloseWindow(new PopupCallbackParameters {
            CallbackType = PopupCallbackType.Denied
        });
        if (MonoSingleton<GameController>.Instance.GetHearts() >= 1)
        {
            UITryLevelAgainWindow tryLevelAgainWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UITryLevelAgainWindow>("TryLevelAgain");
            tryLevelAgainWindow.OpenWindow();
            
            var noobHelp = MonoSingleton<UIMainController>.Instance.GetWindow<UIBuyBoosterWindow>("NoobHelp");
            var noobHelpWindow = noobHelp.GetComponent<UINoobHelpWindow>();
            noobHelpWindow.Init();
            var loseStreak = MonoSingleton<GameController>.Instance.GetProgress().LosingStreak;
            // Stores 1 or 0 in PlayerPrefs depending on whether the helper booster was bought.
            noobHelpWindow.boosterBoughtCallback = (bought) => 
            { 
                PlayerPrefs.SetInt("BoosterNoobHelpBought", bought ? 1 : 0); 
            };
            
            // Noob help opens when the losing streak is a nonzero multiple of loosingCount and -1
            // turns this check off. For example, a count of 3 with a streak of 6 opens the window,
            // while a streak of 4 closes it.
            if (noobHelpWindow.loosingCount != -1 && loseStreak != 0
                                                  && loseStreak % noobHelpWindow.loosingCount == 0)
            {
                // A locked booster keeps the window shut even on a matching streak.
                if (!MonoSingleton<GameController>.Instance.IsBoosterLocked(noobHelpWindow.boosterType))
                {
                    noobHelp.OpenWindow();
                }
            }
            else
            {
                noobHelp.CloseWindow();
            }
        }
        else
        {
            MonoSingleton<GameController>.Instance.QuitMatch3Level();
        }
    }

    /// <summary>
    /// Same teardown as Exit, but it always quits the level, with no retry or help window.
    /// </summary>
    protected void ForceExit()
    {
        MonoSingleton<Match3AnalyiticsController>.Instance.EndMatch3(false);
        SessionAssistant.main.EndSession();
        MonoSingleton<GameController>.Instance.TrySubstractHeart();
        CloseWindow(new PopupCallbackParameters {
            CallbackType = PopupCallbackType.Denied
        });
        MonoSingleton<GameController>.Instance.QuitMatch3Level();
    }

    public override void TryCloseWindowByEscapeButton() {
        // Escape does nothing until the window is fully open, then acts like the close button.
        if (!IsWindowCompletelyOpen()) {
            return;
        }
        ButtonCloseAction();
    }
}
