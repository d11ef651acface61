/*
 * Condition checking whether a character's current skin name matches SkinName. Exists chooses
 * whether a match or a mismatch passes.
 */
using System;
using Assets.Scripts.Cutscene;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Quest")]
    public class CharacterSkinConditionNode : ConditionNode
    {
        public string CharacterName;
        public string SkinName;
        public bool Exists;

        public override void Update()
        {
            BaseCharacter go = GameController.Instance.GetCharacterByName(CharacterName, true);
            // When the character isn't found, a message is logged and _state keeps its previous
            // value.
            if (go == null)
            {
                Debug.LogFormat("Character {0} null", CharacterName);
                return;
            }

            CharacterSkinManager.CharacterSkin skin = go.skinManager.GetCurrentSkin();
            // With Exists false and a differing skin name, this evaluates false == false, so the
            // state is true.
            _state = (skin.name == SkinName) == Exists;
        }
    }
}
