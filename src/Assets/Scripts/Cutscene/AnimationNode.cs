/*
 * Plays an animation on a named character, or on every animation object registered under that name
 * when no character matches. The node finishes once all targets report that their animation has
 * ended. Start resolves the name, asking the stage owner when it is empty, then turns each target
 * toward DirectionToLook and starts the animation. Update then polls the end flags each frame. The
 * character and animationObjects fields carry the targets from Start to Update and to subclasses.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using CharacterSystem;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class AnimationNode : ActionNode
    {
        public string CharacterName;

        public int DirectionToLook;

        public string Animation;

        public bool PlayInReverse;

        public int PlayCount = 1;

        public float Time;

        protected BaseCharacter character;

        protected List<AnimationObject> animationObjects;

        public override void Start()
        {
            base.Start();

            var mCharacterName = CharacterName;
            
            // An empty CharacterName is filled in by the parent stage's action owner; a set name
            // is used as written, and nothing changes without a stage and owner.
            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
                ParentStage.ActionOwner.TryRenameCharacterName(ref mCharacterName);
            
            character = MonoSingleton<GameController>.Instance.GetCharacterByName(mCharacterName, true);
            
            if (character != null)
            {
                character.MovementController.SetDirection(DirectionToLook);
                character.AnimController.PlayAnimation(Animation, Time, PlayCount, PlayInReverse);
            }
            else
            {
                animationObjects = new List<AnimationObject>();
                // The list from GetAnimationObjectByName replaces the empty one built on the line
                // above.
                animationObjects = MonoSingleton<GameController>.Instance.GetAnimationObjectByName(mCharacterName);
                if (animationObjects.Count > 0)
                {
                    foreach (var animationObject in animationObjects)
                    {
                        // Null entries are skipped, and an object without one of the two
                        // controllers just misses that step; the loop still goes on to the next
                        // object.
                        if (animationObject == null)
                            continue;
                        if (animationObject.MovementController)
                        {
                            animationObject.MovementController.SetDirection(DirectionToLook);
                        }
                        if (animationObject.AnimController)
                        {
                            animationObject.AnimController.PlayAnimation(Animation, Time, PlayCount, PlayInReverse);
                        }
                    }
                }
                else
                {
                    // With no character and no animation objects, the node ends right away instead
                    // of waiting in Update.
                    Finish();
                }
            } 

        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
           if (character != null)
            {
            if (character.AnimController.isSetAnimationEnd == true)
                Finish();
            }
            else if (animationObjects != null && animationObjects.Count > 0)
            {
                foreach (var animationObject in animationObjects)
                {
                   // Any object still playing keeps the node running for another frame; null
                   // objects and objects without an AnimController count as finished.
                   if (animationObject != null && animationObject.AnimController != null && animationObject.AnimController.isSetAnimationEnd == false)
                        return;
                }
                
                Finish();
            }
            else
            {
                // Reached when Start found neither a character nor any animation objects.
                Finish();
            }


        }

    }
}
