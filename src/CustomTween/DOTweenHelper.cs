using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace CustomTween
{
    /// <summary>
    /// Named move tweens set up in the inspector: Play moves a transform with the settings of the
    /// named tween (0.5 s, OutQuad, no delay when none has that name).
    /// </summary>
    public class DOTweenHelper : MonoBehaviour
    {
        [Serializable]
        public class TweenSettings
        {
            public string name;
            public float duration = 0.5f;
            public Ease ease = Ease.OutQuad;
            public float delay;
        }

        public List<TweenSettings> tweens = new List<TweenSettings>();

        private static readonly TweenSettings s_Default = new TweenSettings();

        /// <summary>
        /// Puts target at from and moves it to to, in world space.
        /// </summary>
        public Tween Play(Transform target, Vector3 from, Vector3 to, string tweenName)
        {
            TweenSettings settings = tweens.Find(x => x.name == tweenName) ?? s_Default;
            target.position = from;
            return target.DOMove(to, settings.duration).SetEase(settings.ease).SetDelay(settings.delay);
        }
    }
}
