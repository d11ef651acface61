/*
 * Gift handler for the infinity levels popup, which puts itself first in the popup's event system
 * on Awake and removes itself on destroy. On progress updates it caches the reward from the reward
 * part. When the level block is finished, it fills the animated gift with the reward products and
 * triggers its click. The callback uses and tracks every product, then clears the reward indexes
 * and the cached reward.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIGiftEventItemHandler : UIInfinityLevelsEventItemHandler
{
    public UIAnimatedGiftList uiGift;

    private UIInfinityLevelsPopup popup;

    private InfinityLevelEventPart levelPart;
    private InfinityLevelRewardPart rewardPart;
    private Products.ProductsPackWithWeight reward;

    protected virtual void Awake() 
    {
        popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIInfinityLevelsPopup>("InfinityLevelsPopup");
        popup.eventSystem.InsertHandler(this);
    }

    public override void UpdateProgress(InfinityLevelsEventItem item)
    {
        levelPart = item.GetPart<InfinityLevelEventPart>();
        rewardPart = item.GetPart<InfinityLevelRewardPart>();

        if(levelPart)
        {
            var block = levelPart.GetBlock();
            // The reward is fetched once and kept until GiftCallback clears it, so later updates
            // reuse the same pack.
            if(reward == null && rewardPart)
                reward = rewardPart.GetReward();

            if(CheckLevel(block) && rewardPart)
            {
                uiGift.Init(reward.Products);
                uiGift.callback = GiftCallback;
                uiGift.OnGiftClick();
            }
        }
    }

    private void OnDestroy() 
    {
        popup.eventSystem.RemoveHandler(this);
    }

    public virtual bool CheckLevel(LevelBlock levelBlock) 
    {
        // Example: currentLevel 10 with maxLevel 10 counts as finished; subclasses can override
        // this rule.
        return levelBlock.currentLevel >= levelBlock.maxLevel;
    }

    public void ShowRewardTooltip() 
    {
        if(rewardPart && reward != null)
        {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardTooltipPopup>("RewardTooltip");
            if(window)
            {
                window.SetData(reward.Products, transform.position);
                window.OpenWindow();
            }
        }
    }

    public virtual void GiftCallback(UIAnimatedProduct uiGift) 
    {
        if(rewardPart)
        {
            var specialGift = uiGift as UIAnimatedGiftList;
            if(specialGift != null)
            {
                foreach(var gift in specialGift.Gifts)
                {
                    gift.Origin.Use();
                    gift.Origin.Track(8);
                }
            }
            else
            {
                uiGift.Origin.Use();
                uiGift.Origin.Track(8);
            }
            
            rewardPart.rewardIndexes.Clear();
            reward = null;
        }
    }
}
