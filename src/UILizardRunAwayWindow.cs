/*
 * A match-3 popup that shows task progress and offers a coin-priced product deal picked by the
 * player's fail count. SetData rebuilds the task rows and product views from the
 * "LizzardsRunAwayProducts" pack, and it must run before ButtonPlayAction, which reuses the chosen
 * pack index. Buying spends the coins, uses the products, reports a lizard purchase if one is
 * included and closes as accepted. Otherwise, the bank popup opens. Closing adds one to the stored
 * fail count and lets the level's task logic call Exit or ForceExit.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core;
using Match3Engine.Core.EventSystem;
using Products;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using EventManager = Match3Engine.Core.EventSystem.EventManager;

public class UILizardRunAwayWindow : UIPopupWindow
{
    public RectTransform PlayButtonTransform;
    public Transform TaskItemsContainer;
    public Transform PlusesContainer;
    public Transform BoostersContainer;
    public TMP_Text CoinsCount;
    public GameObject Plus;
    public GameObject TaskItemTemplate;
    public GameObject BoostersPanel;
    
    [Header("Analytics")] 
    [Constants("BuyIapSourceTypes")]
    public IntConstant buySourceTypeId;

    [Constants("BuyIapSources")]
    public IntConstant buySourceId;

    /// <summary>
    /// These lists hold the clones from the last SetData call so that the next call can destroy
    /// them.
    /// </summary>
    protected NestedProductsPackWithPrice m_ProductsPack;
    protected List<UIBaseProduct> m_UIProducts = new List<UIBaseProduct>();
    protected List<GameObject> m_Pluses = new List<GameObject>();

    protected int m_FailNumber;

    /// <summary>
    /// Hides the HUD, Alice, the buttons and the field before the base popup opens, leaving only
    /// the inventory shown.
    /// </summary>
    public override void OpenWindow()
    {
        HUDController.HideHUD();
        HUDController.ShowAlice(false);
        HUDController.ShowInventory();
        HUDController.DisableButtons();
        MonoSingleton<Match3Engine.FieldCamera>.Instance.HideField();
        base.OpenWindow();
    }

    public UILizardRunAwayWindow SetData(List<CollectingTask> progress, int failNumber)
    {
        // Unity's Destroy takes effect at the end of the frame, so old rows are still children
        // while the new ones are added.
        foreach (Transform i in TaskItemsContainer)
        {
            Destroy(i.gameObject);
        }

        foreach (var item in progress)
        {
            // Tasks with a negative TargetId get no row.
            if (item.TargetId >= 0)
            {
                var go = Instantiate(TaskItemTemplate, TaskItemsContainer, false);
                go.GetComponent<UICollectTaskInfo>().SetIcon(item.TargetId);
                go.GetComponent<UICollectTaskInfo>().SetData(item.Collected, item.Need);
            }
        }

        // Unity's bool check skips clones that were already destroyed elsewhere.
        foreach (var uiProduct in m_UIProducts)
        {
            if (uiProduct) Destroy(uiProduct.gameObject);
        }
        m_UIProducts.Clear();
        foreach (var plusObject in m_Pluses)
        {
            if (plusObject) Destroy(plusObject);
        }
        m_Pluses.Clear();

        m_ProductsPack = GameController.Instance.ProductPackStorage.GetPack<NestedProductsPackWithPrice>("LizzardsRunAwayProducts");
        if (m_ProductsPack)
        {
            // failNumber counts from 1. For example, with 3 child packs, a fail number of 1 gives
            // index 0, 5 gives index 2, and 0 is raised to 0.
            m_FailNumber = Mathf.Clamp(failNumber - 1, 0, m_ProductsPack.ChildPacks.Count - 1);
            ProductsPackWithPrice actualDeal = m_ProductsPack.ChildPacks[m_FailNumber];

            for (int i = 0; i < actualDeal.Products.Count; i++)
            {
                Product p = actualDeal.Products[i];

                UIBaseProduct prefab = p.Source.GetUI();
                // Products whose source has no UI prefab are left out of the view.
                if (!prefab) continue;
                UIBaseProduct baseProduct = this.InstantiateClone(prefab, BoostersContainer.transform, Sibling.SetAsLastSibling);
                baseProduct.Origin = p;
                m_UIProducts.Add(baseProduct);
                // A plus separator follows each product except the one at the last index.
                if (i < actualDeal.Products.Count - 1 && Plus != null)
                {
                    Transform plus = this.InstantiateClone(Plus.transform, PlusesContainer.transform, Sibling.SetAsLastSibling);
                    m_Pluses.Add(plus.gameObject);
                }
            }

            CoinsCount.text = actualDeal.Price.ToString();
        }

        // Turning the panel off and on re-runs OnDisable and OnEnable on it and its children after
        // the rebuild.
        BoostersPanel.SetActive(false);
        BoostersPanel.SetActive(true);
        return this;
    }

    public void ButtonPlayAction()
    {
        if (GameController.HasInstance)
        {
            // m_ProductsPack and m_FailNumber come from SetData, so this needs a pack to have been
            // found there.
            ProductsPackWithPrice products = m_ProductsPack.ChildPacks[m_FailNumber];

            if (GameController.Instance.TrySpendCoins(products.Price))
            {
                products.Use();
                // Only the first product whose source is Match3ReturnLizzardSource is reported to
                // analytics and handlers.
                Product lizzardProduct = products.Products.Find(x => x.Source is Match3ReturnLizzardSource);
                if (lizzardProduct != null)
                {
                    lizzardProduct.Track(3, products.Price);
                    
                    EventManager.Notify<ILizzardRunAwayHandler>(x => { x.BuyLizzardDeal(products.Price, lizzardProduct.Count, 8); });
                    
                    TrackCoinsData coinsData = new TrackCoinsData("LizardRefill", "match3");
                    MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(products.Price, coinsData);
                }
                
                CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
            }
            else
            {
                UIBankPopup bp =
                UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
                // The bank popup's callback shows Alice again when it closes; she is hidden while
                // it is open.
                bp.OpenPopup(buySourceTypeId, buySourceId, (PopupCallbackParameters x) => { HUDController.ShowAlice(false); },
                    false);
                HUDController.HideAlice(false);
            }
        }
    
        // The field is shown again after every press, whether the purchase succeeded, the bank
        // opened or there was no GameController.
        MonoSingleton<Match3Engine.FieldCamera>.Instance.ShowField();
    }
    public void ButtonCloseAction()
    {
        // Presses while hidden are ignored, so the fail count is not raised twice.
        if (!IsWindowVisible()) return;
        // The fail count is stored before the task logic decides how to exit, so it is raised even
        // if the player stays.
        int matchFails = GameController.Instance.GetMatch3Fails(Match3Engine.LevelLoadController.LevelKey, Match3Engine.LevelLoadController.Match3Type) + 1;
        GameController.Instance.SetMatch3Fails(Match3Engine.LevelLoadController.LevelKey, Match3Engine.LevelLoadController.Match3Type, matchFails);
        
        EventManager.NotifyLast<Match3Engine.IMatch3TaskLogic>(x =>
        {
            x.TryExitFromLevel(Exit, ForceExit);
        });
    }
    
    /// <summary>
    /// Ends analytics and the session, takes a heart, closes as denied, and then offers a retry if
    /// at least one heart remains; otherwise it leaves the level.
    /// </summary>
    protected void Exit()
    {
        MonoSingleton<Match3AnalyiticsController>.Instance.EndMatch3(false, false);
        Match3Engine.SessionAssistant.main.EndSession();
        GameController.Instance.TrySubstractHeart();
        CloseWindow(new PopupCallbackParameters {CallbackType = PopupCallbackType.Denied});
        if (GameController.Instance.GetHearts() >= 1)
        {
            var taglgw =
                UIMainController.Instance.GetWindow<UITryLevelAgainWindow>("TryLevelAgain");
            taglgw.OpenWindow();
        }
        else
        {
            GameController.Instance.QuitMatch3Level();
        }
    }

    /// <summary>
    /// Same teardown as Exit, but it always leaves the level without checking hearts.
    /// </summary>
    protected void ForceExit()
    {
        MonoSingleton<Match3AnalyiticsController>.Instance.EndMatch3(false, false);
        Match3Engine.SessionAssistant.main.EndSession();
        GameController.Instance.TrySubstractHeart();
        CloseWindow(new PopupCallbackParameters {CallbackType = PopupCallbackType.Denied});
        GameController.Instance.QuitMatch3Level();
    }
}
