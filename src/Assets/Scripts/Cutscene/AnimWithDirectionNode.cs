/*
 * Turns a character toward DirectionToLook, plays one animation and finishes when the character's
 * animation controller reports that the animation has ended. Unlike AnimationNode it ignores
 * PlayCount and PlayInReverse, passing 0 and false instead. It also has no fallback to animation
 * objects when no character is found.
 */
using Assets.Scripts.Cutscene;
using CharacterSystem;

namespace Assets.Scripts.Cutscene
{
    public class AnimWithDirectionNode : AnimationNode
    {
        /// <summary>
        /// Replaces AnimationNode.Start entirely; only the node's own running state is kept from it.
        /// </summary>
        public override void Start()
        {
            CurrentState = DoNotWaitForFinish ? State.RunningDetached : State.Running;
            var mCharacterName = CharacterName;

            // Only an empty CharacterName is replaced, and only when a stage and its action owner
            // exist; a set name is used as written.
            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
                ParentStage.ActionOwner.TryRenameCharacterName(ref mCharacterName);

            BaseCharacter foundCharacter = MonoSingleton<GameController>.Instance.GetCharacterByName(mCharacterName, true);
            // A missing character ends the node without playing anything.
            if (foundCharacter == null)
            {
                Finish();
                return;
            }
            character = foundCharacter;

            foundCharacter.MovementController.SetDirection(DirectionToLook);
            foundCharacter.AnimController.PlayAnimation(Animation, Time, 0, false);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            // This is null when Start ended the node early because no character was found.
            if (character == null)
                return;

            if (character.AnimController.isSetAnimationEnd)
                Finish();
        }
    }
}
