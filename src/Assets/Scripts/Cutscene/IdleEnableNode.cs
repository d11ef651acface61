/*
 * Turns a named character's AI on or off and finishes in the same Start call. A missing character
 * or AI is logged as an error, and the node just finishes.
 */
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Character")]
    public class IdleEnableNode : ActionNode
    {
        public string Character;
        public bool enable;

        public IdleEnableNode()
        {
        }

        public override void Start()
        {
            base.Start();
            BaseCharacter ch = MonoSingleton<GameController>.Instance.GetCharacterByName(Character);
            if (ch == null)
            {
                Debug.LogErrorFormat("ActionIdleEnable: do not found character by name. Name {0}", Character);
                Finish();
                return;
            }
            MainCharacterAI mca = ch.CharacterAI;
            if (mca == null)
            {
                Debug.LogErrorFormat("ActionIdleEnable: do not found MainCharacterAI Script on object. Name {0}", Character);
                Finish();
                return;
            }
            mca.Enable(enable);
            // Enabling also clears any pause on the AI, while disabling leaves the pause state
            // alone.
            if (enable)
                mca.Pause(false);
            Finish();
        }

        public override void ForceFinish()
        {
            // Start runs again before the base forced finish, so skipping still applies the enable
            // state.
            Start();
            base.ForceFinish();
        }
    }
}
