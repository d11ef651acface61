/*
 * Plays a scene sound from the given container and clip through AudioManager. Playback is skipped
 * when no AudioManager instance exists, and the node finishes at once either way.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Other")]
    public class AudioClipNode : ActionNode
    {
        public string containerName;
        public string clipName;

        public override void Start()
        {
            base.Start();
            if (MonoSingleton<AudioManager>.HasInstance)
            {
                MonoSingleton<AudioManager>.Instance.PlaySceneSound(containerName, clipName);
            }
            Finish();
        }
    }
}
