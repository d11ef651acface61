using System;
using System.Collections;
using System.Collections.Generic;
using CustomTween;
using DG.Tweening;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// A chest that hands out its reward: SendRewards shows one card per product (OnProductsShown),
    /// waits showDuration or until isForceCompleteSend is set, flies the cards to ProductsRoot,
    /// reports OnSendComplete and closes.
    /// </summary>
    public class UIAnimatedSendingChest : UIChest
    {
        private const string SEND_TWEEN = "SendCard";

        public DOTweenHelper productFlyHelper;
        public List<UIAnimatedCard> cards = new List<UIAnimatedCard>();
        public float showDuration = 2f;

        /// <summary>
        /// Set to end the showing of the cards at once.
        /// </summary>
        [NonSerialized]
        public bool isForceCompleteSend;

        /// <summary>
        /// Where the cards fly; the chest itself when not set.
        /// </summary>
        public RectTransform ProductsRoot { get; set; }

        public event Action<UIChest> OnProductsShown;
        public event Action<UIChest> OnSendComplete;

        public void SendRewards()
        {
            StartCoroutine(SendRoutine());
        }

        private IEnumerator SendRoutine()
        {
            isForceCompleteSend = false;
            int count = Mathf.Min(Products.Count, cards.Count);
            for (int i = 0; i < count; i++)
            {
                cards[i].gameObject.SetActive(true);
                cards[i].SetProduct(Products[i]);
            }
            EventHelper.SafeCall(OnProductsShown, this);

            float shown = 0f;
            while (shown < showDuration && !isForceCompleteSend)
            {
                yield return null;
                shown += Time.deltaTime;
            }

            Vector3 target = ProductsRoot != null ? ProductsRoot.position : transform.position;
            var tweens = new List<Tween>();
            for (int i = 0; i < count; i++)
            {
                Transform card = cards[i].transform;
                tweens.Add(productFlyHelper.Play(card, card.position, target, SEND_TWEEN));
            }
            yield return new WaitWhile(() => tweens.Exists(t => t.IsPlaying()));

            for (int i = 0; i < count; i++)
            {
                cards[i].gameObject.SetActive(false);
            }
            EventHelper.SafeCall(OnSendComplete, this);
            Close();
        }
    }
}
