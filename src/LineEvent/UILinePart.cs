/*
 * Shared base window for line-event views. On the first open it clones the active part's chest
 * prefabs into placement slots and labels each clone with its reward level. It also wires each
 * chest's click to a reward tooltip and feeds the levels to the progress bar, which records its
 * target's position as the start. Later opens skip this building step and only open the window.
 */
using System;
using System.Collections.Generic;
using CustomTween;
using Products;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace LineEvent
{
    public class UILinePart : UIEventWindow
    {
        [SerializeField] protected List<RectTransform> m_ChestPlacements = new List<RectTransform>();
        /// <summary>
        /// Filled by cloning in OpenWindow; subclasses index it in step with the reward packs.
        /// </summary>
        [SerializeField] protected List<UIAnimatedSendingChest> m_Chests = new List<UIAnimatedSendingChest>();
        
        public RectTransform parrot;
        public Animator parrotAnimator;
        
        public TMP_Text levelLabel;
        
        public RectTransform levelLabelParrotPosition;
        
        [SerializeField] protected UIProgressBarWithCustomIntervals progressBar;

        protected LineEventItem m_LineEventItem;
        
        [System.NonSerialized]
        private bool isInit;
        
        [SerializeField] protected DOTweenHelper lineTweenHelper;
        
        private float startY;
        
        public override void Init(SpecialEventItem item)
        {
            base.Init(item);
            
            m_LineEventItem = (LineEventItem)Item;
        }

        public override void OpenWindow()
        {
            LineEventPart part = (LineEventPart)m_LineEventItem.GetActivePart();
            
            if (part == null)
            {
                return;
            }
            
            if (!part.IsAvailable)
            {
                return;
            }

            List<UIChest> chests = part.UIChests;
            
            List<ProductsPackWithLevel> rewards = part.Reward.ChildPacks;
            
            if (!isInit)
            {
                // Sized by reward count but filled by chest index, and rewards[i].Products uses
                // the index unclamped, so there must be at least as many reward packs as chests.
                var values = new int[rewards.Count];
                
                for(int i = 0; i < chests.Count; i++)
                {
                    // Extra chests share the last placement; with no placements the clone gets a
                    // null parent.
                    RectTransform placement = m_ChestPlacements.Count <= 0 ? null : m_ChestPlacements[Mathf.Clamp(i, 0, m_ChestPlacements.Count - 1)];
                    
                    // Clamped like the placement, so with 3 rewards, index 4 reads reward 2. The
                    // value is 0 when there are no rewards.
                    int values2 = rewards.Count <= 0 ? 0 : rewards[Mathf.Clamp(i, 0, rewards.Count - 1)].Level;
                    UIAnimatedSendingChest eventChest = this.InstantiateClone(chests[i], placement, Sibling.SetAsLastSibling, true) as UIAnimatedSendingChest;
                    eventChest.Init(rewards[i].Products);
                    eventChest.progressInfo.text = values2.ToString();
                    eventChest.OnClick += ShowTooltip;
                    values[i] = values2;
                    m_Chests.Add(eventChest);
                }

                startY = levelLabel.transform.parent.position.y;

                // Level thresholds go to the bar in chest order. Init also records the bar
                // target's current position as the start used for values below the first
                // threshold.
                progressBar.Init(values);

                parrot.transform.position = levelLabelParrotPosition.position;
                
                isInit = true;
            }
            
            base.OpenWindow();
        }

        public virtual void ShowTooltip(UIChest chest)
        {
            // The tooltip shows the clicked chest's products at its TooltipPosition.
            UIAnimatedSendingChest animatedChest = chest as UIAnimatedSendingChest;
            
            UIRewardTooltipPopup popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardTooltipPopup>(WindowsID.RewardTooltip);
            
            popup.SetData(animatedChest.Products, animatedChest.TooltipPosition.position);
            popup.OpenPopup();
        }
    }
}
