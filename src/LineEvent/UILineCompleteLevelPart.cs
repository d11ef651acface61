/*
 * Level-complete view of the line event. On the first open it shows the progress bar at the
 * previous level. Once the window's open animation ends, it flies the parrot and level label to
 * the current level. On a key level, the end of that flight moves the matching reward chest to the
 * centre, opens it over a backdrop mask and sends its rewards. The chest's events then claim the
 * reward through the part and unlock the chests. The window-state handler and a position offset
 * are applied on open and removed when the window reaches Closed.
 */
using System;
using System.Collections.Generic;
using CustomTween;
using DG.Tweening;
using Products;
using TMPro;
using UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace LineEvent
{
    public class UILineCompleteLevelPart : UILinePart
    {
        private const string MOVE_CHEST = "MoveChest";
        
        public RectTransform rayCastBlock;

        public RectTransform centerPlacement;

        public Vector2 parentWindowOffset;
        
        protected LineEventPart part;
        
        protected UIAnimatedSendingChest m_CurrentChest;
        
        [SerializeField] protected RectTransform m_ProductsRoot;
        [SerializeField] protected ChestMask m_Back;
        
        [System.NonSerialized]
        private bool isInit;
        
        private Tween tween;
        
        protected List<ProductsPackWithLevel> rewards = new List<ProductsPackWithLevel>();
        
        public override void OpenWindow()
        {
            part = (LineEventPart)m_LineEventItem.GetActivePart();
            
            if (!part)
            {
                return;
            }
            
            // The position is reset before the availability check, so the offset added below
            // cannot build up across opens that never reached Closed.
            ParentWindow.windowBase.anchoredPosition = Vector2.zero;
            
            if (!part.IsAvailable)
            {
                return;
            }

            m_Back.gameObject.SetActive(false);
            
            // Paired with the removal in the Closed state, so the subscription and the offset last
            // for one open-close cycle.
            ParentWindow.OnCurrentWindowState += OnCurrentWindowStateChanged;
            
            ParentWindow.windowBase.anchoredPosition += parentWindowOffset;
            
            levelLabel.text = m_LineEventItem.CurrentLevel.ToString();
            // The base call builds the chests on the first open, so the chest loop below has to
            // come after it.
            base.OpenWindow();
            
            // This private isInit is separate from the one in UILinePart, so it only tracks this
            // view's first placement.
            if (!isInit)
            {
                // The bar is placed one level back, for example level 6 shows at 5, so the Opened
                // handler has a distance to animate. The label and parrot snap to that spot.
                progressBar.SetData(m_LineEventItem.CurrentLevel - 1);
                levelLabel.transform.parent.position = progressBar.TargetPosition;
                parrot.transform.position = levelLabelParrotPosition.position;
                
                isInit = true;
            }
            
            rewards = part.Reward.ChildPacks;
            
            // Chests whose reward level has already been passed are hidden. At level 6, a reward
            // at level 5 hides and one at level 6 stays. Rewards are indexed by chest, so there
            // must be at least as many reward packs as chests.
            for (int i = 0; i < m_Chests.Count; i++)
            {
                UIAnimatedSendingChest chest = m_Chests[i];
                
                if (m_LineEventItem.CurrentLevel > rewards[i].Level)
                {
                    chest.gameObject.SetActive(false);
                }
            }
            
            // On a key level every chest stays locked until the reward has been sent.
            if (part.IsOnKeyLevel(out _))
            {
                foreach (var chest in m_Chests)
                {
                    chest.Interactable = false;
                }
            }
        }

        public void OnCurrentWindowStateChanged(UIBaseWindow.WindowState windowState)
        {
            // Input is blocked during the open animation.
            if (windowState == UIBaseWindow.WindowState.OpenAnimation)
            {
                rayCastBlock.gameObject.SetActive(true);
            }
            
            if (windowState == UIBaseWindow.WindowState.Opened)
            {
                // The block stays on for a key level, where OnClose releases it at the end of the
                // chest sequence.
                bool isTutorial = part.IsOnKeyLevel(out _);
                
                if (isTutorial)
                {
                    rayCastBlock.gameObject.SetActive(true);
                }
                else
                {
                    rayCastBlock.gameObject.SetActive(false);
                }
                
                // Moves the bar target to the current level; the label then tweens toward that new
                // target.
                progressBar.SetData(m_LineEventItem.CurrentLevel);
                
                // If the parrot is already within 0.1 units of the target, nothing animates and
                // SendChest is not reached from here.
                if (!parrot.transform.position.ApproximatelyEqual(progressBar.TargetPosition, 0.1f))
                {
                    parrotAnimator.SetTrigger("fly");
                    
                    tween = lineTweenHelper.Play(levelLabel.transform.parent, levelLabel.transform.parent.position, progressBar.TargetPosition, "MoveParrot");
                    // The parrot follows its anchor on the moving label every frame.
                    tween.OnUpdate(() =>
                    {
                        parrot.transform.position = levelLabelParrotPosition.position;
                    });
                    
                    tween.OnComplete(SendChest);
                }
            }

            if (windowState == UIBaseWindow.WindowState.CloseAnimation)
            {
                // Completing with callbacks runs the tween's OnComplete, so SendChest can still
                // fire while the window closes.
                if(tween.IsPlaying())
                    tween.Complete(true);
            }

            if (windowState == UIBaseWindow.WindowState.Closed)
            {
                // Removes the offset added in OpenWindow.
                ParentWindow.windowBase.anchoredPosition -= parentWindowOffset;
                
                ParentWindow.OnCurrentWindowState -= OnCurrentWindowStateChanged;
            }
        }

        private void SendChest()
        {
            // The index from IsOnKeyLevel picks both the reward pack and the chest, so the two
            // lists must share the same order.
            if (!part.IsOnKeyLevel(out int tutorialIndex))
            {
                return;
            }
            
            // This local shadows the rewards field.
            ProductsPackWithLevel rewards = part.Reward.ChildPacks[tutorialIndex];
            m_CurrentChest = m_Chests[tutorialIndex];
            // While it flies, the chest is drawn above the window, reports products into
            // m_ProductsRoot, has its level text hidden and ignores clicks.
            m_CurrentChest.OverrideSorting = true;
            m_CurrentChest.ProductsRoot = m_ProductsRoot;
            m_CurrentChest.OnOpen += OnOpen;
            m_CurrentChest.OnClose += OnClose;
            m_CurrentChest.OnSendComplete += OnSendComplete;
            m_CurrentChest.OnProductsShown += OnProductsShown;
            m_CurrentChest.progressInfo.gameObject.SetActive(false);
            m_CurrentChest.Interactable = false;

            // Flies the chest from its slot to centerPlacement; the steps below run when it lands.
            Tween tween = m_CurrentChest.productFlyHelper.Play(m_CurrentChest.transform, m_CurrentChest.transform.position, centerPlacement.position, MOVE_CHEST);
            tween.OnComplete(() =>
            {
                m_Back.gameObject.SetActive(true);
                m_Back.OverrideSorting = true;
                m_Back.IsTextEnabled = false;
                m_Back.mainTarget = m_CurrentChest.transform;
                // Tapping the backdrop sets isForceCompleteSend on the chest.
                m_Back.SetClickCallback(() =>
                {
                    m_CurrentChest.isForceCompleteSend = true;
                });
                
                // One card is shown per product, capped by the chest's card count; 5 products with
                // 3 cards shows 3.
                for (int i = 0; i < rewards.Products.Count; i++)
                {
                    if (i < m_CurrentChest.cards.Count)
                    {
                        UIAnimatedCard card = m_CurrentChest.cards[i];
                        card.gameObject.SetActive(true);
                    }
                }
                
                m_CurrentChest.Open();
            });
        }

        protected void OnProductsShown(UIChest chest)
        {
            // The backdrop text appears only once the products are on screen.
            m_Back.IsTextEnabled = true;
        }
        
        protected void OnOpen(UIChest chest)
        {
            UIAnimatedSendingChest animatedChest = chest as UIAnimatedSendingChest;
            // Opening immediately starts sending the rewards.
            animatedChest.SendRewards();
        }

        protected void OnClose(UIChest chest)
        {
            // Restores normal sorting, hides the backdrop and the sent chest, and lets input
            // through again.
            chest.OverrideSorting = false;
            m_Back.OverrideSorting = false;
            m_Back.gameObject.SetActive(false);
            chest.gameObject.SetActive(false);
            rayCastBlock.gameObject.SetActive(false);
        }
        
        protected void OnSendComplete(UIChest chest)
        {
            // Claims the reward in the event part, drops the backdrop click handler and unlocks
            // every chest.
            part.UseReward();
            m_Back.ResetClickCallback();

            foreach (var eventChest in m_Chests)
            {
                eventChest.Interactable = true;
            }
        }
    }
}
