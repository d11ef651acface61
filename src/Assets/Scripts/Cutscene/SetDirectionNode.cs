using System;
using CharacterSystem;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Character")]
    public class SetDirectionNode : ActionNode
    {
        public string characterName;
        [Tooltip("-1 - current\n0 - S\n1 - SW\n2 - W\n3 - NW\n4 - N\n5 - NE\n6 - E\n7 - SE")]
        public int direction;
        [Tooltip("Immediate rotate to direction")]
        public bool immediate;

        public SetDirectionNode()
        {
        }

        public override void Start()
        {
            base.Start();
            RotateCharacter();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            RotateCharacter();
        }

        private void RotateCharacter()
        {
            BaseCharacter character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName);
            if (!character)
            {
                Debug.LogWarning("Not find character for set directions:" + characterName);
                return;
            }


            if (immediate)
            {
                character.MovementController.SetDirectionImmediate(direction);
            }
            else
            {
                character.MovementController.SetDirection(direction);
            }
        }
    }
}
