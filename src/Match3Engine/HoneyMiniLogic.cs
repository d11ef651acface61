/*
 * Spreads honey to one nearby slot after each spent move, unless some honey was destroyed by a
 * non-physical explosion since the last spread. Initialize subscribes this object to honey events
 * and to move-count changes. OnHoneyDestroy counts qualifying destructions, and SpawnHoney starts
 * MainRoutine when a move is used up. MainRoutine either clears that counter or adds honey to a
 * random free neighbour of existing honey. When the level has a positive yogurt count, a collect
 * task with id 16 is sized to the honey count, and each spawn raises its target by one.
 */
using System.Collections;
using System.Collections.Generic;
using Match3Engine.Abilities;
using Match3Engine.Abilities.Extension;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine
{
    public class HoneyMiniLogic : LevelMiniLogic, IHoneyEventHandler
    {
        private bool _plague;
        private int _honeyDestoyed;
        private CollectLevelLogic _collectLogic;
        private List<MonoBehaviour> _cachedHoneyList;
        private List<Slot> _avalableHoneyMoveSlots = new List<Slot>();

        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);
            EventManager.AddHandler(this);

            // ResetAll removes this subscription, so every Initialize must be matched by a
            // ResetAll or SpawnHoney runs once per extra subscription.
            SessionAssistant.OnMovesCountWasChanged += SpawnHoney;

            // Set complete from the start; nothing in this class sets it back to false.
            _complete = true;
            _honeyDestoyed = 0;
            // With no cached honey, _cachedHoneyList stays null, and SpawnHoney's null check keeps
            // MainRoutine from ever running.
            if (FieldAssistant.main.HasCachedItems(typeof(HoneyAbility)))
            {
                _cachedHoneyList = FieldAssistant.main.GetCachedItems(typeof(HoneyAbility));

                _plague = fd.yogurt != null && 0 < fd.yogurt.count;
                if (_plague)
                {
                    _collectLogic = SessionAssistant.logic as CollectLevelLogic;
                    if (_collectLogic != null)
                    {
                        // The task target starts at the number of honey on the field at load, for
                        // example 4 honey gives a target of 4.
                        _collectLogic.AddTask(new PanelCollectingTask(16, _cachedHoneyList.Count));
                    }
                }
            }
        }

        public override void ResetAll()
        {
            base.ResetAll();
            _honeyDestoyed = 0;
            EventManager.RemoveHandler(this);
            SessionAssistant.OnMovesCountWasChanged -= SpawnHoney;
        }

        public void OnHoneyDestroy(HoneyAbility target, Explosion type)
        {
            // Physical explosions are ignored, so they do not stop the next spread.
            if (type != Explosion.Physical)
            {
                _honeyDestoyed++;
            }
        }

        protected override IEnumerator MainRoutine()
        {
            // processing stays raised from here to the decrement at the end, so every path through
            // the routine must reach that decrement.
            SessionAssistant.main.processing++;
            yield return Utils.WaitFor(SessionAssistant.main.CanIWait, 0.1f);
            yield return new WaitForSeconds(0.2f);

            // Example: if one honey was destroyed during the move, the counter is 1, nothing
            // spreads, and the counter is reset for the next move.
            if (_honeyDestoyed <= 0)
            {
                _avalableHoneyMoveSlots.Clear();

                foreach (HoneyAbility honey in _cachedHoneyList)
                {
                    foreach (Side direction in Utils.straightSides)
                    {
                        Slot slot = FieldAssistant.main.GetSlot(honey.X, honey.Y);
                        // A neighbour qualifies if it exists, has no honey yet, holds a chip that
                        // is not a Panther, RiddleBox or Lawnmower, and has no transporter.
                        if ( (slot[direction] != null) && 
                             (slot[direction].GetAbility<HoneyAbility>() == null) &&
                             (slot[direction].GetChip() != null) && 
                                !(slot[direction].GetChip() is Panther) &&
                                !(slot[direction].GetChip() is RiddleBox) &&
                                !(slot[direction].GetChip() is Lawnmower) && 
                             (slot[direction].GetTransporter() == null))
                        {
                            // Slots still waiting for a chip, or holding a chip of type "Lizard",
                            // are skipped.
                            if (slot[direction].waitChip ||
                                slot[direction].GetChip().chipType == "Lizard")
                                continue;
                            
                            // A slot next to two honeys is added twice, so it is twice as likely
                            // to be picked.
                            _avalableHoneyMoveSlots.Add(slot[direction]);
                        }
                    }
                }

                if (0 < _avalableHoneyMoveSlots.Count)
                {
                    // The int overload of Random.Range excludes the upper bound, so any index from
                    // 0 to Count-1 can be picked.
                    Slot spawnSlot = _avalableHoneyMoveSlots[UnityEngine.Random.Range(0, _avalableHoneyMoveSlots.Count)];

                    HoneyAbility honey = ContentAssistant.main.GetItem<HoneyAbility>("HoneyAbility");
                    honey.Initialize();
                    spawnSlot.AddAbility(honey, true);
                    spawnSlot.UpdateNearHoney();

                    if (_plague)
                    {
                        _collectLogic = SessionAssistant.logic as CollectLevelLogic;
                        if (_collectLogic != null)
                        {
                            CollectingTask task = _collectLogic.GetTask(16);
                            if (task != null)
                            {
                                // Each new honey adds one to the amount needed, so the goal keeps
                                // up with the spread.
                                task.Need += 1;
                            }
                        }
                    }
                }
            }
            else
            {
                _honeyDestoyed = 0;
            }

            SessionAssistant.main.processing--;
        }

        private void SpawnHoney(int prev, int current)
        {
            // Runs when the move count stays the same or drops (a move spent); increases such as
            // added moves do not spread honey.
            if (current <= prev && _cachedHoneyList != null && 0 < _cachedHoneyList.Count)
            {
                StartCoroutine(MainRoutine());
            }
        }
    }
}
