/*
 * Moves one character to a ground-plane point and finishes when it stops moving. An empty
 * CharacterName is replaced through the stage's action owner. A character not in the scene is
 * created standing at the target, and only if that fails does the node finish at once. Finish and
 * ForceFinish both stop the controller, so the character does not keep walking after the node
 * ends.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Move")]
    public class GoToNode : ActionNode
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
                // x and y become world X and Z at height 0; x = 3, y = -1 gives (3, 0, -1).
                return new Vector3(x, 0, y);
            }
        }

        /// <summary>
        /// Protected so GoToPointNode can set and poll the same controller.
        /// </summary>
        protected MovementController _characterMoveController;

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
                MonoSingleton<GameController>.Instance.CreateCharacterInScene(characterName, Target, Vector3.zero, out character, true);
                if (character == null)
                {
                    Finish();
                    return;
                }
            }
            _characterMoveController = character.MovementController;
            _characterMoveController.MoveToTarget(Target, Speed, DirectionToLookAfter, false);
        }

        public override void Finish()
        {
            if (_characterMoveController != null)
            {
                _characterMoveController.Stop();
            }
            base.Finish();
        }

        public override void ForceFinish()
        {
            if (_characterMoveController != null)
            {
                _characterMoveController.Stop();
            }
            base.ForceFinish();
        }

        public override void Update()
        {
            // A null controller, as left by a failed lookup, ends the node on the next Update.
            if (_characterMoveController == null || !_characterMoveController.IsMoving)
            {
                Finish();
            }
        }
    }
}
