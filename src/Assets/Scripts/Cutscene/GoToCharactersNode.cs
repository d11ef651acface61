/*
 * Moves several characters at once, each toward its own ground-plane target, and finishes when
 * none of them is moving. GoToCharacterData holds one entry: name, target x/y mapped to world X/Z,
 * speed and facing direction. Start reuses a character already in the scene or spawns a missing
 * one at its own target, then records it in _characters, which Update polls every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class GoToCharacterData
    {
        public string CharacterName;

        public int DirectionToLookAfter;

        public float x;
        public float y;
        public float Speed;

        public Vector3 Target
        {
            get
            {
                return new Vector3(x, 0, y);
            }
        }
    }

    [Serializable]
    [NodeGroup("Move")]
    public class GoToCharactersNode : ActionNode
    {
        public List<GoToCharacterData> characterDatas = new List<GoToCharacterData>();

        List<CharacterSystem.BaseCharacter> _characters = new List<CharacterSystem.BaseCharacter>();
       
        public override void Start()
        {
            base.Start();
            // Cleared so a restarted node does not keep polling characters from an earlier run.
            _characters.Clear();
            var sceneCharacters = MonoSingleton<GameController>.Instance.GetAllCharacters();
            foreach (GoToCharacterData characterData in characterDatas)
            {
                CharacterSystem.BaseCharacter character = null;
                if (!sceneCharacters.ContainsKey(characterData.CharacterName))
                {
                    MonoSingleton<GameController>.Instance.CreateCharacterInScene(characterData.CharacterName, characterData.Target, Vector3.zero, out character, true);
                    // A character that could not be created is left out of _characters, so it
                    // cannot hold up finishing.
                    if (character == null)
                    {
                        continue;
                    }
                }
                else
                {
                    character = sceneCharacters[characterData.CharacterName];
                }
                _characters.Add(character);
                character.MovementController.MoveToTarget(characterData.Target, characterData.Speed, characterData.DirectionToLookAfter, false);
            }
        }

        public override void Update()
        {
            // Null entries are skipped. A character with no movement controller, or one still
            // moving, ends the check for this frame, so Finish waits. With an empty list, Finish
            // runs on the first Update.
            for (int i = 0; i < _characters.Count; i++)
            {
                var value = _characters[i];
                if (value == null)
                    continue;
                if (value.MovementController == null || value.MovementController.IsMoving)
                    return;
            }
            Finish();
        }
    }
}
