/*
 * GoToNode variant whose Start first runs GoToNode.Start in full, then looks the character up
 * again and orders the same move itself. If its own lookup finds no character it finishes at once.
 * Update finishes once the controller reports it is no longer moving.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
	[NodeGroup("Move")]
    public class GoToPointNode : GoToNode
    {
		public GoToPointNode () : base()
		{
		}

        public override void Start()
        {
            base.Start();
            string characterName = CharacterName;
            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref characterName);
            }
            var character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName, true);
            if (character == null)
            {
                Finish();
                return;
            }
            _characterMoveController = character.MovementController;
            // This move order follows the one GoToNode.Start has already issued, with the same
            // target, speed and direction.
            _characterMoveController.MoveToTarget(Target, Speed, DirectionToLookAfter, false);
        }

        public override void Update()
        {
            if (!_characterMoveController.IsMoving)
            {
                Finish();
            }
        }
    }
}
