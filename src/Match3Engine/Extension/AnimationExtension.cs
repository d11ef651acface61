/*
 * Plays named clips on an Animation component and reports which clip is playing.
 */
using UnityEngine;

namespace Match3Engine.Extension
{
    public static class AnimationExtension
    {
        public static float PlayAnimation(this Animation animation, string name, bool queue = false)
        {
            // Stays 0 when the component is null or lacks the clip; when queued, the full length
            // is still returned though playback starts later.
            var result = 0f;

            if (animation != null)
            {
                var clip = animation.GetClip(name);

                if (clip != null)
                {
                    if (queue)
                        animation.PlayQueued(name);
                    else
                        animation.Play(name);

                    result = clip.length;
                }
            }

            return result;
        }

        public static string GetPlayingAnimation(this Animation animation)
        {
            // Null when nothing plays; if several states play, the last one enumerated wins.
            string result = null;

            if (animation)
                foreach (AnimationState state in animation)
                    if (animation.IsPlaying(state.name))
                        result = state.name;

            return result;
        }
    }
}
