using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Animations;

namespace Business {
    public class BusinessAnimatedBuildingSkin : BusinessBuildingSkin
    {
        #region Serialize properties
        [SerializeField] public AnimationClip clip;
        #endregion
        
        #region Private
        private Animator animator;
        #endregion
        
        #region Public
        /// <summary>
        /// Every state change applies the colour first and then replays the clip.
        /// </summary>
        public override void ChangeState(BusinessBuilding.State state) {
            base.ChangeState(state);
            PlayAnimation();
        }
        #endregion
        
        #region Private
        /// <summary>
        /// The Animator is added on first use and reused afterwards. applyRootMotion lets the clip
        /// move the transform. Each call creates and plays a new graph.
        /// </summary>
        private void PlayAnimation() {
            if (animator == null) {
                animator = gameObject.AddComponent<Animator>();
            }
            animator.applyRootMotion = true;
            var playableGraph = PlayableGraph.Create();
            var output = AnimationPlayableOutput.Create(playableGraph, "Animation", animator);
            var playableClip = AnimationClipPlayable.Create(playableGraph, clip);
            output.SetSourcePlayable(playableClip);
            playableGraph.Play();
        }
        #endregion
    }
    
}
