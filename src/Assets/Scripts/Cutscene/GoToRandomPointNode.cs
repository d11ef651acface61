/*
 * Moves a named character toward one point picked at random from a configured list, then waits
 * until it stops. Start resolves the character, chooses an index and hands target, speed and
 * facing to the character's MovementController. Update ends the node once that controller is gone
 * or no longer moving, and Finish stops the controller before completing, so ending early also
 * halts the walk.
 */
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Move")]
    public class GoToRandomPointNode : ActionNode
    {
        public string CharacterName;
        public int DirectionToLookAfter;
        public List<int> directions = new List<int>();
        [System.NonSerialized]
        public Vector3 Target;
        private MovementController _characterMoveController;
        public List<Vector3> points = new List<Vector3>();

        public float Speed;

        public GoToRandomPointNode()
        {
        }

        public override void Start()
        {
            base.Start();
            // When CharacterName is empty, the stage's owner may supply a name through the ref
            // argument; otherwise the stored name is used as is.
            var actorName = CharacterName;
            // support for rename of character name
            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref actorName);
            }
            // end rename

            BaseCharacter character =
                MonoSingleton<GameController>.Instance.GetCharacterByName(actorName);
            if (character == null)
            {
                Finish();
                return;
            }
            _characterMoveController = character.MovementController;
            // Unity's integer Random.Range excludes its upper bound, so with three points the
            // index is 0, 1 or 2. The same index picks the facing from directions, which lines up
            // with points by position.
            var point = Random.Range(0, points.Count);
            Target = points[point];
            if (directions.Count != 0)
                DirectionToLookAfter = directions[point];
            _characterMoveController.MoveToTarget(Target,Speed,DirectionToLookAfter);
        }

        public override void Finish()
        {
            if (_characterMoveController != null)
                _characterMoveController.Stop();
            base.Finish();
        }

        public override void Update()
        {
            if (_characterMoveController == null ||
                !_characterMoveController.IsMoving)
            {
                Finish();
            }
        }
    }
}
