/*
 * Condition that is true when the named character's presence matches IsExist. With IsExist false,
 * it passes only while the character is absent.
 */
using System;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class HasCharacterNode : ConditionNode
    {
        public string CharacterName;
        public bool IsExist = true;

        public override void Update()
        {
            BaseCharacter character = GameController.Instance.GetCharacterByName(CharacterName, true);
            bool hasCharacter = character != null;
            _state = hasCharacter == IsExist;
        }
    }
}
