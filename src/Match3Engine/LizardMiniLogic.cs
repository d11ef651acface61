/*
 * Drives the lizard goal from the session's move counter. Each move spent pushes every lizard up
 * one cell and counts down to the next birth, and the run stops when a lizard on a top-row cell
 * cannot climb further. Initialize picks the birth cells and subscribes to the move counter, and
 * ResetAll or destruction unsubscribes. Update marks the goal complete, and MoveLizardsDown is how
 * a rescue clears the failed state. Lizards() is the shared view of the board: live, uncaught
 * lizards, highest first.
 */
using System.Collections;
using System.Collections.Generic;
using Match3Engine.Core.EventSystem;
using Match3Level;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Lizards with balloons: after birth_delay moves a lizard appears on a birth cell (or the
    /// bottom row), then another every rebirth_delay moves while fewer than max_on_field are out,
    /// until goal lizards came. Every move each lizard climbs one cell; one that cannot climb
    /// from the top row gets away and the level is lost unless the lizards are sent back down.
    /// </summary>
    public class LizardMiniLogic : LevelMiniLogic
    {
        private LizardSettings _settings;
        private readonly List<Slot> _birthSlots = new List<Slot>();
        private int _spawned;
        private int _movesToBirth;

        public int NeedCollectCount
        {
            get { return _settings != null ? _settings.lizardLevelTarget : 0; }
        }

        public override void Initialize(FieldData fd)
        {
            base.Initialize(fd);
            _settings = fd.lizardSettings;
            // Lizards already placed by the level data count as spawned, so they use up part of
            // the goal's quota.
            _spawned = CountOnField();
            _movesToBirth = _settings.bornMovesCount;

            _birthSlots.Clear();
            foreach (Slot slot in FieldAssistant.main.allSlots)
            {
                // Either kind of birth marker makes a cell a spawn point.
                if (fd[slot.x, slot.y].lizardBirth || fd[slot.x, slot.y].lizardExtBirth)
                {
                    _birthSlots.Add(slot);
                }
            }
            // With no birth marker in the level, every cell of the lowest row is a spawn point.
            if (_birthSlots.Count == 0)
            {
                int bottom = int.MaxValue;
                foreach (Slot slot in FieldAssistant.main.allSlots)
                {
                    bottom = Mathf.Min(bottom, slot.y);
                }
                _birthSlots.AddRange(FieldAssistant.main.allSlots.FindAll(s => s.y == bottom));
            }

            // ResetAll and OnDestroy both remove this handler, so the static event keeps no
            // reference to a logic that is gone.
            SessionAssistant.OnMovesCountWasChanged += OnMovesChanged;
        }

        public override void ResetAll()
        {
            base.ResetAll();
            SessionAssistant.OnMovesCountWasChanged -= OnMovesChanged;
        }

        private void OnDestroy()
        {
            SessionAssistant.OnMovesCountWasChanged -= OnMovesChanged;
        }

        private void Update()
        {
            // Complete once the whole quota has appeared and no uncaught lizard is left, since
            // Lizards() filters out caught ones.
            if (!_complete && _settings != null && _settings.lizardLevelTarget <= _spawned && CountOnField() == 0)
            {
                _complete = true;
            }
        }

        /// <summary>
        /// Sends every lizard count cells back down and lets the level go on.
        /// </summary>
        public void MoveLizardsDown(int count)
        {
            foreach (Lizard lizard in Lizards())
            {
                // Each lizard stops at its first blocked step: with count 3 and a block two cells
                // down, it moves only once.
                for (int i = 0; i < count; i++)
                {
                    if (!lizard.Move(Side.Bottom))
                    {
                        break;
                    }
                }
            }
            // Clearing the flag lets OnMovesChanged react to moves again.
            _failed = false;
        }

        private void OnMovesChanged(int prev, int current)
        {
            // Only a drop in moves counts as a move made. Moves added (prev at or below current)
            // or a finished level change nothing.
            if (prev <= current || _failed || !SessionAssistant.logic || SessionAssistant.logic.IsFinished)
            {
                return;
            }

            // Highest lizards go first because a lizard cannot swap with another lizard, so the
            // upper one must move before the one under it can climb.
            foreach (Lizard lizard in Lizards())
            {
                Slot slot = lizard.GetChip().parentSlot ? lizard.GetChip().parentSlot.slot : null;
                // A lizard whose cell has no topSlot has nowhere to climb and gets away, while the
                // loop still moves the rest.
                if (slot && !slot.topSlot)
                {
                    _failed = true;
                }
                else
                {
                    lizard.Move(Side.Top);
                }
            }

            if (_failed)
            {
                StartCoroutine(RunAwayRoutine());
                return;
            }

            // The countdown only ticks while the quota is open and the board holds fewer than
            // maxOnField. With bornMovesCount 3, the first lizard comes on the third such move. A
            // reBornMovesCount of 0 is raised to 1, so after that one comes per move.
            if (_spawned < _settings.lizardLevelTarget && CountOnField() < _settings.maxOnField && --_movesToBirth <= 0)
            {
                Spawn();
                // The countdown restarts even when Spawn found no free cell.
                _movesToBirth = Mathf.Max(1, _settings.reBornMovesCount);
            }
        }

        private void Spawn()
        {
            // A usable birth cell holds a plain chip and is not locked, and the new lizard
            // replaces that chip.
            List<Slot> free = _birthSlots.FindAll(s => s.GetChip() && s.GetChip().GetComponent<SimpleChip>() && !SessionAssistant.IsSlotLocked(s));
            if (free.Count == 0)
            {
                return;
            }
            Slot slot = free[Random.Range(0, free.Count)];
            Chip lizard = ContentAssistant.main.GetItem<Chip>("Lizard", slot.transform.position, go => go.GetComponent<Chip>().id = (int)ChipType.Lizard);
            FieldAssistant.main.ReplaceChip(slot, lizard);
            _spawned++;
        }

        /// <summary>
        /// The board stops once still, and the task logics show that a lizard got away.
        /// </summary>
        private IEnumerator RunAwayRoutine()
        {
            ControlAssistant.LockInput();
            // Waits until nothing is falling or being cleared before pausing the session and
            // hiding the field.
            yield return new WaitUntil(() => SessionAssistant.main.CanIWait());

            SessionAssistant.main.PauseSession();
            yield return MonoSingleton<FieldCamera>.Instance.HideFieldRoutine();

            List<IEnumerator> routines = new List<IEnumerator>();
            // Each registered task logic hands over its run-away routine, and the routines play
            // one after another in the order the notification delivered them.
            EventManager.Notify<IMatch3TaskLogic>(x => routines.Add(x.LizzardRunAwayRoutine()));
            foreach (IEnumerator routine in routines)
            {
                yield return StartCoroutine(routine);
            }
        }

        private List<Lizard> Lizards()
        {
            // The cache may give null. Destroyed or caught lizards are dropped, and the rest are
            // sorted by Y, largest first.
            List<Lizard> lizards = FieldAssistant.main.GetCachedItems<Lizard>() ?? new List<Lizard>();
            lizards.RemoveAll(l => !l || l.Caught);
            lizards.Sort((a, b) => b.GetChip().Y.CompareTo(a.GetChip().Y));
            return lizards;
        }

        private int CountOnField()
        {
            return Lizards().Count;
        }
    }
}
