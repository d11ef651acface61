/*
 * Cutscene action that applies a skin to a character found by name. The skin is set from both
 * Finish and ForceFinish, so it is applied whether the node runs normally or is skipped; Start
 * finishes at once.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class CharacterChangeSkinNode : ActionNode
    {
        public string characterName;
        public string skinName;

        public override void Start()
        {
            base.Start();
            Finish();
        }

        public override void ForceFinish()
        {
            ChangeSkin();
            base.ForceFinish();
        }


        public override void Finish()
        {
            ChangeSkin();
            base.Finish();
        }

        public void ChangeSkin()
        {
            var character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName, true);
            // A character that is not found is skipped silently and the node still finishes.
            if (character == null)
                return;
            character.SetSkin(skinName);
        }
    }
}
