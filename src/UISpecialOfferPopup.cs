/*
 * Shows a priced special offer: button text, old and new price, discount percent, an optional
 * countdown and reward widgets. UpdateElements refreshes the texts; the old price and percent
 * blocks appear only for a positive discount. Reward widgets are rebuilt only when a different
 * offer object arrives, either into fixed slots or into a layout group that skips coins,
 * optionally with a "plus" prefab before each reward. For timed offers, a UIUpdater calls
 * UpdateTimerText every second, which closes the window once the offer has expired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

public class UISpecialOfferPopup : UIBaseSpecialOfferPopup
{
    [SerializeField]
    private bool _usePlusPrefab = true;

    [SerializeField]
    private TMP_Text _buttonTextElement;

    [SerializeField]
    private GameObject _oldPriceElement;
    [SerializeField]
    private TMP_Text _oldPriceTextElement;

    [SerializeField]
    private TMP_Text _newPriceTextElement;

    [SerializeField]
    private GameObject _percentRoot;
    [SerializeField]
    private TMP_Text _percentTextElement1;
    [SerializeField]
    private TMP_Text _percentTextElement2;

    [SerializeField]
    private UIElementPlacement _rewardElementsPlacement;
    [SerializeField]
    private UIAdvancedLayoutGroup _rewardsLayourGroup;
    private UISpecialOfferReward[] _rewards = new UISpecialOfferReward[0];
    private List<GameObject> _layoutElements = new List<GameObject>();

    [SerializeField]
    private GameObject _timerElement;
    [SerializeField]
    private UIUpdater _timerUpdater;
    [SerializeField]
    private TMP_Text _timerTextElement;

    public override void OpenWindow(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        // The reference is captured before the base call replaces _specialOffer, so the same offer
        // keeps its existing widgets.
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

        _oldPriceTextElement.text = _specialOffer.GetLocalizedOldPriceText();
        _newPriceTextElement.text = _specialOffer.GetLocalizedNewPriceText();

        if (_oldPriceElement != null)
        {
            _oldPriceElement.SetActive(_specialOffer.Percent > 0);
        }

        UpdatePercentElements();        

        UpdateTimerElemets();
    }

    private void UpdatePercentElements()
    {
        if (_percentRoot != null)
        {
            _percentRoot.SetActive(_specialOffer.Percent > 0);
            // For example, Percent 25 shows "25%". The text is written even while the root is
            // hidden.
            _percentTextElement1.text = string.Format("{0}%", _specialOffer.Percent);
        }

        // This text is written whether or not _percentRoot is assigned.
        _percentTextElement2.text = _specialOfferSO.GetLocalizedPercentText();
    }

    private void UpdateTimerElemets()
    {
        if (_timerElement != null)
        {
            // Non-timed offers stop the updater and hide the timer. Nothing happens when
            // _timerElement is unassigned.
            if (_specialOffer.IsTimedOffer())
            {
                _timerUpdater.StartUpdater(UpdateTimerText, 1f);
                _timerElement.SetActive(true);
            } else {
                _timerUpdater.StopUpdater();
                _timerElement.SetActive(false);
            }            
        }
    }

    private void UpdateTimerText()
    {
        if (_specialOffer.Expired)
        {
            CloseWindow();
            return;
        }

        // For example, 93784 seconds is 1 day 2 h 3 min 4 s. The floor of TotalHours gives 26, so
        // the text reads "26:03:04". Hours do not wrap at 24. A negative value leaves the previous
        // text in place.
        int secondsLeft = _specialOffer.GetSecondsLeft();

        if (secondsLeft >= 0)
        {
            TimeSpan ts = new TimeSpan(0, 0, secondsLeft);

            int hh = (int)Math.Floor(ts.TotalHours);
            int mm = ts.Minutes;
            int ss = ts.Seconds;

            _timerTextElement.text = string.Format("{0:00}:{1:00}:{2:00}", hh, mm, ss);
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

            // Slot i takes reward i straight from positions, so the placement must have at least
            // as many slots as rewards. Slots are not activated here.
            _rewards = new UISpecialOfferReward[_specialOffer.RewardsList.Rewards.Count];

            for (int i = 0; i < _rewards.Length; i++)
            {
                var reward = _specialOffer.RewardsList.Rewards[i];

                string prefabName = string.Format(_specialOfferSO.rewardPrefabNameTemplate, reward.GetUIPrefabNameSpecialOffers());

                var prefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", prefabName);
                _rewards[i] = Instantiate(prefab, _rewardElementsPlacement.positions[i], false).GetComponent<UISpecialOfferReward>();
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

            // Coin rewards are excluded. For example, coins plus two other rewards yield two
            // reward widgets.
            var rewards = _specialOffer.RewardsList.Rewards.Where(x => (x is CoinsReward) == false).ToList();

            int k = 0;
            foreach (var reward in rewards)
            {
                // With _usePlusPrefab, a "plus" element precedes every reward, the first included.
                // For example, two rewards give plus, reward, plus, reward.
                if (_usePlusPrefab)
                {
                    string plusPrefabName = string.Format(_specialOfferSO.rewardPrefabNameTemplate, "plus");
                    var plusPrefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", plusPrefabName);
                    var plusObj = Instantiate(plusPrefab, _rewardsLayourGroup.transform, false);
                    AssetReferenceUtils.LoadAssets(plusObj);
                    _layoutElements.Add(plusObj);
                }

                //instantiate
                string prefabName = string.Format(_specialOfferSO.rewardPrefabNameTemplate, reward.GetUIPrefabNameSpecialOffers());

                var prefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", prefabName);
                var rewardItem = Instantiate(prefab, _rewardsLayourGroup.transform, false).GetComponent<UISpecialOfferReward>();
                AssetReferenceUtils.LoadAssets(rewardItem.gameObject);

                rewardItem.SetAmount(reward.GetAmount());

                _layoutElements.Add(rewardItem.gameObject);

                k++;
            }

            // The layout is rebuilt once, after all children are in place.
            _rewardsLayourGroup.RebuildLayout();
        }
    }
}
