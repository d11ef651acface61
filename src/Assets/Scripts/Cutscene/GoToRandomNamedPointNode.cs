/*
 * Moves a character to a named point picked at random from points, avoiding the point it last
 * targeted, and finishes when it stops moving. directions runs parallel to points: the facing for
 * the chosen index comes from it, or is -1 when there is no entry. Target holds the picked name
 * for the current run, and Finish stops the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
	[NodeGroup("Move")]
    public class GoToRandomNamedPointNode : ActionNode
    {
        public string CharacterName;

        public List<int> directions = new List<int>();

        public List<string> points = new List<string>();

        public int DirectionToLookAfter;
        public float Speed;

        /// <summary>
        /// Set anew on every Start and not serialized, so the editor never stores a value for it.
        /// </summary>
        [NonSerialized]
        public string Target;
        protected MovementController _characterMoveController;

        public override void Start()
        {
            base.Start();
            string characterName = CharacterName;
            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref characterName);
            }

            // A character that is not found ends the node at once, and no point is picked.
            var character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName, true);
            if (character == null)
            {
                Finish();
                return;
            }

            _characterMoveController = character.MovementController;

            // Random.Range with int arguments excludes the upper bound, so the index falls in 0 to
            // points.Count - 1.
            var randomIndex = UnityEngine.Random.Range(0, points.Count);
            // With two or more points, at least one differing from the last target, picks again until the point differs from the last target,
            // so the same point never comes twice in a row. A single point is always chosen.
            if (points.Count >= 2 && points.Any(p => p != _characterMoveController.GetLastTargetPointName()))
            {
                while (_characterMoveController.GetLastTargetPointName() == points[randomIndex]
                || randomIndex >= points.Count)
                {
                    randomIndex = UnityEngine.Random.Range(0, points.Count);
                }
            }
            Target = points[randomIndex];

            // The serialized DirectionToLookAfter is overwritten here on every Start. For example,
            // with 3 points and directions {0, 2}, index 2 has no entry, so -1 is used.
            if (directions.Count == 0 || randomIndex >= directions.Count)
            {
                DirectionToLookAfter = -1;
            }
            else
            {
                DirectionToLookAfter = directions[randomIndex];
            }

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

        public override void Update()
        {
            if (_characterMoveController == null || !_characterMoveController.IsMoving)
            {
                Finish();
            }
        }
    }
}
