/*
 * Sets or clears a boolean animation parameter on a named character, or on every active animation
 * object with that name, and finishes at once. Start first runs AnimationNode.Start, which also
 * plays Animation as a regular clip, and then applies the bool. ForceFinish applies the bool only
 * when IsPlayAnimation is false, so a forced skip can switch an animation off but never on.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class BoolAnimationNode : AnimationNode
    {
        public bool IsPlayAnimation;

        public override void Start()
        {
            base.Start();
            PlayBoolAnimation();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            if (!IsPlayAnimation)
            {
                PlayBoolAnimation();
            }
        }

        void PlayBoolAnimation()
        
        {
            var mCharacterName = CharacterName;
            
            // The name is resolved as in AnimationNode: the stage owner supplies a name only when
            // CharacterName is empty.
            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
                ParentStage.ActionOwner.TryRenameCharacterName(ref mCharacterName);
            
            var foundCharacter = MonoSingleton<GameController>.Instance.GetCharacterByName ( mCharacterName, true );
            if (foundCharacter != null)
            {
                
                foundCharacter.MovementController.SetDirection(DirectionToLook);
                foundCharacter.AnimController.PlayBoolAnimation(Animation, IsPlayAnimation);
            }
            else
            {
                animationObjects = new List<AnimationObject>();
                // This lookup replaces whatever list AnimationNode.Start stored in
                // animationObjects.
                animationObjects = MonoSingleton<GameController>.Instance.GetAnimationObjectByName(mCharacterName);
                if (animationObjects.Count > 0)
                {
                    foreach (var animationObject in animationObjects)
                    {
                        if (animationObject == null)
                            continue;
                        // Unlike the loop in AnimationNode, inactive or disabled objects are
                        // skipped here.
                        if (!animationObject.isActiveAndEnabled)
                            continue;
                        if (animationObject.MovementController)
                        {
                            animationObject.MovementController.SetDirection(DirectionToLook);
                        }
                        if (animationObject.AnimController)
                        {
                            animationObject.AnimController.PlayBoolAnimation(Animation, IsPlayAnimation);
                        }
                    }
                }
            }     
        }
    }
}
