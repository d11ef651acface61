/*
 * Special offer popup for gifts that builds reward widgets from the offer's reward list and
 * records an offer view on purchase. Opening or initialising with a different offer object
 * rebuilds the rewards; the same offer keeps its widgets. Rewards go into fixed placement slots
 * (one per reward), into a layout group that skips coin rewards, or into both when both are
 * assigned. Opening also reports to the special-offer system that the offer window is open.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

public class UIGiftOfferPopup : UIBaseSpecialOfferPopup
{
    [SerializeField]
    private TMP_Text _buttonTextElement;

    [SerializeField]
    private UIElementPlacement _rewardElementsPlacement;
    [SerializeField]
    private UIAdvancedLayoutGroup _rewardsLayourGroup;
    private UISpecialOfferReward[] _rewards = new UISpecialOfferReward[0];
    private List<GameObject> _layoutElements = new List<GameObject>();

    public override void OpenWindow()
    {
        base.OpenWindow();

        MonoSingleton<GameController>.Instance.SpecialOffers.ReportSpecialOfferWindowStateChange(true);
    }

    public override void OpenWindow(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        // The reference is captured before the base call replaces _specialOffer, so reopening the
        // same offer skips the rebuild.
        var prevOffer = _specialOffer;

        base.OpenWindow(specialOffer, specialOfferSO);

        if (prevOffer != _specialOffer)
        {
            UpdateRewardsElements();
        }
    }

    public override void Init(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        var prevOffer = _specialOffer;

        base.Init(specialOffer, specialOfferSO);

        if (prevOffer != _specialOffer)
        {
            UpdateRewardsElements();
        }
    }
    
    public override void UpdateElements()
    {
        base.UpdateElements();

        _buttonTextElement.text = _specialOfferSO.GetLocalizedButtonText();
    }

    /// <summary>
    /// Clicks are ignored until the window has finished opening. The view is recorded only for
    /// concrete SpecialOffer instances, before the base purchase handling, and then the popup
    /// closes.
    /// </summary>
    public override void OnBuyButtonClick()
    {
        if (IsWindowCompletelyOpen())
        {
            if (_specialOffer is SpecialOffer)
            {
                MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.IAPHistory.AddOfferView(_specialOffer as SpecialOffer);
            }

            base.OnBuyButtonClick();
            CloseWindow();
        }
    }

    private void UpdateRewardsElements()
    {
        if (_rewardElementsPlacement != null)
        {
            //Destroy existing
            for (int i = 0; i < _rewards.Length; i++)
            {
                DestroyImmediate(_rewards[i].gameObject);
            }

            // Old widgets are destroyed immediately so the slots are empty before new ones go in.
            // The array is then sized to the reward count; for example, three rewards fill slots 0
            // to 2.
            _rewards = new UISpecialOfferReward[_specialOffer.RewardsList.Rewards.Count];

            for (int i = 0; i < _rewards.Length; i++)
            {
                var reward = _specialOffer.RewardsList.Rewards[i];

                // The prefab name is the offer's template with the reward's UI name inserted at
                // {0}. The prefab is loaded from the "uibundle" bundle.
                string prefabName = string.Format(_specialOfferSO.rewardPrefabNameTemplate, reward.GetUIPrefabNameSpecialOffers());

                var prefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", prefabName);
                // GetPosition activates slot i before the widget is parented to it.
                _rewards[i] = Instantiate(prefab, _rewardElementsPlacement.GetPosition(i), false).GetComponent<UISpecialOfferReward>();
                AssetReferenceUtils.LoadAssets(_rewards[i].gameObject);
                _rewards[i].SetAmount(reward.GetAmount());
            }
        }

        if (_rewardsLayourGroup != null)
        {
            // Clear
            for (int i = 0; i < _layoutElements.Count; i++)
            {
                DestroyImmediate(_layoutElements[i].gameObject);
            }
            _layoutElements.Clear();

            // Coin rewards are left out of the layout group. For example, coins plus two other
            // rewards yield two widgets.
            var rewards = _specialOffer.RewardsList.Rewards.Where(x => (x is CoinsReward) == false).ToList();

            int k = 0;
            foreach (var reward in rewards)
            {
                string prefabName = string.Format(_specialOfferSO.rewardPrefabNameTemplate, reward.GetUIPrefabNameSpecialOffers());

                var prefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", prefabName);
                var rewardItem = Instantiate(prefab, _rewardsLayourGroup.transform, false).GetComponent<UISpecialOfferReward>();
                AssetReferenceUtils.LoadAssets(rewardItem.gameObject);

                rewardItem.SetAmount(reward.GetAmount());

                _layoutElements.Add(rewardItem.gameObject);

                k++;
            }

            // The layout is rebuilt once, after all children are added, so the group arranges them
            // together.
            _rewardsLayourGroup.RebuildLayout();
        }
    }
}
