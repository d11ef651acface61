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
        private PlayableGraph playableGraph;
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
        /// move the transform. Each call destroys the previous graph and creates and plays a new one.
        /// </summary>
        private void PlayAnimation() {
            if (animator == null) {
                animator = gameObject.AddComponent<Animator>();
            }
            animator.applyRootMotion = true;
            if (playableGraph.IsValid()) {
                playableGraph.Destroy();
            }
            playableGraph = PlayableGraph.Create();
            var output = AnimationPlayableOutput.Create(playableGraph, "Animation", animator);
            var playableClip = AnimationClipPlayable.Create(playableGraph, clip);
            output.SetSourcePlayable(playableClip);
            playableGraph.Play();
        }
        #endregion
    }
    
}
