/*
 * Stops a character's movement and turns it to face a given direction. The node completes within
 * Start on every path. When CharacterName is empty, the owning stage may supply the name. If no
 * character is found, nothing is changed.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Node.NodeGroupType.Move))]
    public class StopNode : ActionNode
    {
        public string CharacterName;
        public int DirectionToLookAfter;
        public bool Immediate;

        private MovementController _characterMoveController;

        public override void Start()
        {
            base.Start();

            string tmpString = CharacterName;

            if(ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref tmpString);
            }

            var character = MonoSingleton<GameController>.Instance.GetCharacterByName(tmpString, true);

            if (character == null)
            {
                Finish();
                return;
            }

            _characterMoveController = character.MovementController;
            // Immediate chooses SetDirectionImmediate over SetDirection. Either way, the direction
            // is set before ForceStop.
            if (Immediate)
                _characterMoveController.SetDirectionImmediate(DirectionToLookAfter);
            else
                _characterMoveController.SetDirection(DirectionToLookAfter);

            _characterMoveController.ForceStop();

            Finish();
        }
    }
}
