using System.Collections.Generic;
using UnityEngine;

namespace CharacterSystem
{
    /// <summary>
    /// Plays a character's animator states for cutscenes and reports when a requested animation
    /// has ended, after which the character goes back to its idle state.
    /// </summary>
    public class CharacterAnimController : MonoBehaviour
    {
        public const string IDLE_STATE = "Idle";
        public const string SPEED_PARAMETER = "Speed";

        [SerializeField]
        private Animator animator;

        private float _duration;
        private int _playCount;
        private float _elapsed;
        private readonly List<string> _activeBools = new List<string>();

        public bool isSetAnimationEnd { get; private set; } = true;

        public Animator Animator
        {
            get
            {
                if (animator == null)
                {
                    animator = GetComponentInChildren<Animator>();
                    if (animator == null)
                        animator = gameObject.AddComponent<Animator>();
                }
                return animator;
            }
        }

        /// <summary>
        /// Plays the state once per count, or for time seconds when time is above 0; a count of 0
        /// or less plays it once. Reverse runs the state backwards through the Speed parameter.
        /// </summary>
        public void PlayAnimation(string animationName, float time, int count, bool reverse)
        {
            if (string.IsNullOrEmpty(animationName))
            {
                isSetAnimationEnd = true;
                return;
            }

            Animator.SetFloat(SPEED_PARAMETER, reverse ? -1f : 1f);
            Animator.Play(animationName);
            _duration = time;
            _playCount = Mathf.Max(1, count);
            _elapsed = 0f;
            isSetAnimationEnd = false;
        }

        public void PlayBoolAnimation(string animationName, bool value)
        {
            Animator.SetBool(animationName, value);
            if (value)
            {
                if (!_activeBools.Contains(animationName))
                    _activeBools.Add(animationName);
            }
            else
            {
                _activeBools.Remove(animationName);
            }
        }

        /// <summary>
        /// Stops the current animation and clears every bool set through PlayBoolAnimation.
        /// </summary>
        public void ResetAnimations()
        {
            for (int i = 0; i < _activeBools.Count; i++)
                Animator.SetBool(_activeBools[i], false);
            _activeBools.Clear();
            Animator.SetFloat(SPEED_PARAMETER, 1f);
            Animator.Play(IDLE_STATE);
            isSetAnimationEnd = true;
        }

        private void Update()
        {
            if (isSetAnimationEnd)
                return;

            _elapsed += Time.deltaTime;
            bool ended = _duration > 0f
                ? _elapsed >= _duration
                : Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= _playCount;

            if (ended)
            {
                isSetAnimationEnd = true;
                Animator.SetFloat(SPEED_PARAMETER, 1f);
                Animator.Play(IDLE_STATE);
            }
        }
    }
}
