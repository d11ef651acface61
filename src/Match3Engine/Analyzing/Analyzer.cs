/*
 * Raises or lowers chip spawn weights at level start once the player has failed the current level
 * a set number of times. StartLevel gates on UnnormalizeLevel, which compares the fail count from
 * GameController with a threshold chosen by the level balance value. It then walks the main
 * collecting tasks of the active CollectLevelLogic in order. For each target it gets a pattern,
 * cached per target id, and runs the solution that the pattern's Match returns. It stops at the
 * first target that produced a solution and falls back to the default pattern when none did. The
 * component keeps its complete flag set from Awake, Initialize and ResetAll.
 */
using System.Collections.Generic;

using Match3Engine.Analyzing.Commands;
using Match3Engine.Analyzing.Patterns;

using UnityEngine;

namespace Match3Engine.Analyzing
{
    public class Analyzer : LevelMiniLogic
    {
        /// <summary>
        /// Key for the fallback pattern, used when no task target yields a correction.
        /// </summary>
        readonly int _defaultTarget = -1;

        readonly int _appleId = 1;
        readonly int _bilberryId = 2;
        readonly int _lemonId = 3;
        readonly int _grapeId = 4;
        readonly int _raspberryId = 5;
        /// <summary>
        /// Has no initializer, so it holds 0, and a target id of 0 selects the cherry pattern.
        /// </summary>
        readonly int _cherryId;
        readonly int _waterId = 10;

        readonly int _bombR0Id = 21;
        readonly int _bombR1Id = 22;
        readonly int _bombR2Id = 23;
        readonly int _bombR3Id = 24;

        private FieldAssistant _field = null;

        /// <summary>
        /// Holds only non-null patterns, so an id with no pattern runs GetNewPattern again on every
        /// lookup.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, Match3Engine.Analyzing.IPattern<ISolution>> _cachedPaternlist;

        void Awake()
        {
            _complete = true;

            // Created here and emptied in OnDestroy; GetPattern depends on Awake having run first.
            _cachedPaternlist = new System.Collections.Generic.Dictionary<int, Match3Engine.Analyzing.IPattern<ISolution>>();
        }

        void OnDestroy()
        {
            _cachedPaternlist.Clear();
        }

        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);

            // Re-asserted after the base call so the flag reads true right after initialization.
            _complete = true;
        }

        public override void ResetAll()
        {
            base.ResetAll();

            // base.ResetAll sets _complete to false, so it is set back to true after that call.
            _complete = true;
        }

        public void StartLevel()
        {
            // Nothing is adjusted unless the fail count has reached the threshold for this level.
            if(this.UnnormalizeLevel() == false)
              return;

            // StartLevel requires SessionAssistant.logic to be a CollectLevelLogic, because the
            // result of the cast is used directly.
            CollectLevelLogic collectLogic = SessionAssistant.logic as CollectLevelLogic;
            System.Collections.Generic.List<CollectingTask> mainTaskList = collectLogic.GetMainTaskList();
            bool complete = false;
            // The loop ends at the first task whose target produced and ran a solution. With
            // targets 3 and 5 where 3 matches, only the lemon weight changes.
            for (int i = 0; i < mainTaskList.Count && !complete; i++)
            {
                complete = AnalizeTarget(mainTaskList[i].TargetId);
            }

            // The fallback applies only when no main task target produced a solution.
            if (!complete)
            {
                AnalizeTarget(_defaultTarget);
            }
        }

        bool AnalizeTarget(int targetId)
        {
            bool result;

            Match3Engine.Analyzing.IPattern<ISolution> pattern = GetPattern(targetId);
            if (pattern != null)
            {
                // Match returns null when its condition does not hold; Do runs only on a solution
                // that was returned.
                ISolution issue = pattern.Match();
                if (issue != null)
                {
                    issue.Do();

                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }

            return result;
        }


        IPattern<ISolution> GetPattern(int targetId)
        {
            Match3Engine.Analyzing.IPattern<ISolution> result;

            if (_cachedPaternlist.ContainsKey(targetId))
            {
                result = _cachedPaternlist[targetId];
            }
            else
            {
                result = GetNewPattern(targetId);

                if (result != null)
                {
                    _cachedPaternlist.Add(targetId, result);
                }
            }

            return result;
        }

        private IPattern<ISolution> GetNewPattern(int targetId)
        {
            Match3Engine.Analyzing.IPattern<ISolution> result;
            // Fruit and water ids map to CorrectBerryWeightPattern with coefficient 1.5. Bomb ids
            // 21 to 24 each get a new CorrectBombWeightPattern, and -1 gets the minimum-weight
            // pattern. Any other id returns null, and GetPattern does not cache that.
            if (targetId == _cherryId)
            {
                result = new Match3Engine.Analyzing.Patterns.CorrectBerryWeightPattern(_cherryId, new Match3Engine.Analyzing.Commands.CorrectBerryWeightCommand(_cherryId, 1.5f));
            }
            else if (targetId == _appleId)
            {
                result = new Match3Engine.Analyzing.Patterns.CorrectBerryWeightPattern(_appleId, new Match3Engine.Analyzing.Commands.CorrectBerryWeightCommand(_appleId, 1.5f));
            }
            else if (targetId == _bilberryId)
            {
                result = new Match3Engine.Analyzing.Patterns.CorrectBerryWeightPattern(_bilberryId, new Match3Engine.Analyzing.Commands.CorrectBerryWeightCommand(_bilberryId, 1.5f));
            }
            else if (targetId == _lemonId)
            {
                result = new Match3Engine.Analyzing.Patterns.CorrectBerryWeightPattern(_lemonId, new Match3Engine.Analyzing.Commands.CorrectBerryWeightCommand(_lemonId, 1.5f));
            }
            else if (targetId == _grapeId)
            {
                result = new Match3Engine.Analyzing.Patterns.CorrectBerryWeightPattern(_grapeId, new Match3Engine.Analyzing.Commands.CorrectBerryWeightCommand(_grapeId, 1.5f));
            }
            else if (targetId == _raspberryId)
            {
                result = new Match3Engine.Analyzing.Patterns.CorrectBerryWeightPattern(_raspberryId, new Match3Engine.Analyzing.Commands.CorrectBerryWeightCommand(_raspberryId, 1.5f));
            }
            else if (targetId == _waterId)
            {
                result = new Match3Engine.Analyzing.Patterns.CorrectBerryWeightPattern(_waterId, new Match3Engine.Analyzing.Commands.CorrectBerryWeightCommand(_waterId, 1.5f));
            }
            else if (targetId == _bombR0Id)
            {
                result = new Match3Engine.Analyzing.Patterns.CorrectBombWeightPattern();
            }
            else if (targetId == _bombR1Id)
            {
                result = new Match3Engine.Analyzing.Patterns.CorrectBombWeightPattern();
            }
            else if (targetId == _bombR2Id)
            {
                result = new Match3Engine.Analyzing.Patterns.CorrectBombWeightPattern();
            }
            else if (targetId == _bombR3Id)
            {
                result = new Match3Engine.Analyzing.Patterns.CorrectBombWeightPattern();
            }
            else if (targetId == _defaultTarget)
            {
                result = new Match3Engine.Analyzing.Patterns.CorrectBerryMinWeightPattern();
            }
            else
            {
                result = null;
            }

            return result;
        }

        private bool UnnormalizeLevel()
        {
            int fails = MonoSingleton<GameController>.Instance.GetMatch3Fails();
            int id = LevelLoadController.currLevelBalance.d;

            int expected = this.Expected(id);

            // True only for a positive threshold that the fail count has reached. For balance 60
            // the threshold is 2, so 2 fails returns true and 1 fail returns false.
            return 0 < expected && expected <= fails;
        }

        private int Expected(int curr)
        {
            int result;

            // The order of checks sets the ranges: at most 0 gives -1, 80 and above give 8, 75 to
            // 79 give 3, 1 to 50 give 1, 51 to 65 give 2, and 66 to 74 give -1. A value of 70
            // therefore never triggers a correction.
            if (0 >= curr) result = -1;
            else if (80 <= curr) result = 8;
            else if (75 <= curr) result = 3;
            else if (50 >= curr) result = 1;
            else if (65 >= curr) result = 2;
            else result = -1;

            return result;
        }
    }
}
