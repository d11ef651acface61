using Assets.Scripts.Cutscene;
using CharacterSystem;

namespace Assets.Scripts.Cutscene
{
    public class AnimWithDirectionNode : AnimationNode
    {
        /// <summary>
        /// Replaces AnimationNode.Start entirely, including the base.Start call.
        /// </summary>
        public override void Start()
        {
            var mCharacterName = CharacterName;

            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
                ParentStage.ActionOwner.TryRenameCharacterName(ref mCharacterName);

            BaseCharacter foundCharacter = MonoSingleton<GameController>.Instance.GetCharacterByName(mCharacterName, true);
            // A missing character returns without playing anything.
            if (foundCharacter == null)
                return;

            foundCharacter.MovementController.SetDirection(DirectionToLook);
            // Count 0 and forward play are fixed here, so PlayCount and PlayInReverse have no
            // effect.
            foundCharacter.AnimController.PlayAnimation(Animation, Time, 0, false);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            // Without a character there is nothing to poll.
            if (character == null)
                return;

            if (character.AnimController.isSetAnimationEnd)
                Finish();
        }
    }
}
