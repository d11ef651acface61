/*
 * Condition comparing an Animator bool parameter against Value. It looks first for a character
 * with the resolved name and falls back to the first animation object with that name.
 */
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Character")]
    public class AnimatorBoolNode : ConditionNode
    {
        public string CharacterName;
        public string Animation;
        public bool Value;

        private BaseCharacter character;

        public override void Update()
        {
            string charName = CharacterName;

            // The stage owner gets a chance to supply a name through TryRenameCharacterName only
            // when CharacterName is empty. A name that is set is used as it stands.
            if (ParentStage != null &&
                ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref charName);
            }

            character = GameController.Instance.GetCharacterByName(charName, true);

            if (character != null)
            {
                _state = character.AnimController.Animator.GetBool(Animation) == Value;
            }
            else
            {
                // If neither a character nor a non-null first animation object is found, _state
                // keeps whatever value it had before.
                List<AnimationObject> animObjects = new List<AnimationObject>();
                animObjects = GameController.Instance.GetAnimationObjectByName(charName);
                if (animObjects.Count > 0 && animObjects[0] != null)
                {
                    _state = animObjects[0].AnimController.Animator.GetBool(Animation) == Value;
                }
            }
        }
    }
}
