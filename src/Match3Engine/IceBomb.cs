/*
 * Drives a bomb chip with hit points that counts down player moves and, at zero, freezes its four
 * orthogonal neighbours and its own slot. Initialize must set the hit points and the move delay.
 * Matches next to it and explosions each call Attack(1). The moves-changed event subscribed in
 * Awake and removed in OnDestroy ticks the delay, and reaching zero starts FreezeDestroyRoutine.
 */
using UnityEngine;
using System.Collections;
using Match3Engine.Core;

namespace Match3Engine
{
    public class IceBomb : Chip
    {
        private int _healthPoint;
        private int _freezeMoveDelay;

        /// <summary>
        /// Set by a hit and cleared 0.1 s later by AttackRoutine, so hits arriving within that
        /// window are ignored.
        /// </summary>
        private bool _attackCooldown;

        /// <summary>
        /// Offset pairs {dx, dy} for the slots above, left, right and below, read row by row in
        /// FreezeDestroyRoutine.
        /// </summary>
        private int[,] _freezeMap = { { 0, -1 }, { -1, 0 }, { 1, 0 }, { 0, 1 } };
        public int HP
        {
            get
            {
                return _healthPoint;
            }
        }

        public void Initialize(int hp, int moveDelay)
        {
            _attackCooldown = false;
            _healthPoint = hp;
            _freezeMoveDelay = moveDelay;
        }

        /// <summary>
        /// Example: with HP 2, the first hit leaves 1 and starts the cooldown. A later hit brings
        /// HP to 0 or below, clamps it to 0 and destroys the bomb after 0.1 s. Once HP is 0,
        /// further hits are ignored.
        /// </summary>
        public void Attack(int attackPoint)
        {
            if (!_attackCooldown && 0 < _healthPoint)
            {
                _attackCooldown = !_attackCooldown;

                int healthPoint = _healthPoint - attackPoint;
                if (0 < healthPoint)
                {
                    _healthPoint = healthPoint;
                    StartCoroutine(AttackRoutine());
                }
                else
                {
                    _healthPoint = 0;
                    StartCoroutine(DestroyRoutine());
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            SessionAssistant.OnMovesCountWasChanged += OnMoveHandler;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SessionAssistant.OnMovesCountWasChanged -= OnMoveHandler;
        }

        protected override bool DoMatchNear(int nearId)
        {
            Attack(1);
            return true;
        }

        protected override bool DoExplode(Core.Ability.Interact.Explosion type)
        {
            Attack(1);
            return true;
        }

        private void OnMoveHandler(int prevMoves, int newMoves)
        {
            // Only a drop in moves counts, and only while the level is playing, not finished and
            // still has moves. With a delay of 2, the second such move starts the freeze.
            if (prevMoves > newMoves && SessionAssistant.logic.IsPlaying && !SessionAssistant.logic.IsFinished &&
                0 < SessionAssistant.logic.MovesCount)
            {
                if (0 >= --_freezeMoveDelay)
                {
                    StartCoroutine(FreezeDestroyRoutine());
                }
                  
            }
        }

        private IEnumerator AttackRoutine()
        {
            yield return new WaitForSeconds(0.1f);
            _attackCooldown = !_attackCooldown;
        }

        private IEnumerator DestroyRoutine()
        {
            yield return new WaitForSeconds(0.1f);
            Destroy(gameObject);
        }

        private IEnumerator FreezeDestroyRoutine()
        {
            // Waits on the session's CanIWait condition, passing 3/20 = 0.15, before raising the
            // animate and matching counters for the freeze.
            yield return Utils.WaitFor(SessionAssistant.main.CanIWait, 3f / 20f);

            ++SessionAssistant.main.animate;
            ++SessionAssistant.main.matching;

            yield return new WaitForSeconds(0.1f);

            ContentAssistant.main.GetItem("Frost_Boom",transform.position);

            for (int i = 0; i < _freezeMap.GetLength(0); i++)
            {
                Slot targetSlot = FieldAssistant.main.GetSlot(X + _freezeMap[i, 0], Y + _freezeMap[i, 1]);

                // Slots with honey or a block are skipped entirely (see SlotClear).
                if (null != targetSlot && SlotClear(targetSlot))
                {
                    Chip chip = targetSlot.GetChip();
                    if (null != chip)
                    {
                        // A chip that already has a lock or ice ability, or a Ground component, is
                        // left unfrozen.
                        if (null == chip.GetAbility<Abilities.LockAbility>()
                            && null == chip.GetAbility<Abilities.IceAbility>()
                            && null == chip.GetComponent<Ground>())
                        {
                            Abilities.IceAbility ab = ContentAssistant.main.GetItem<Abilities.IceAbility>("IceAbility");
                            ab.SetPower(2);
                            chip.AddAbility(ab, true);
                        }
                    }
                    else
                    {
                        // An empty neighbour gets a DummyChip carrying the ice ability, placed
                        // into the slot.
                        Abilities.IceAbility ab = ContentAssistant.main.GetItem<Abilities.IceAbility>("IceAbility");
                        ab.SetPower(2);
                        chip = ContentAssistant.main.GetItem<Chip>("DummyChip", targetSlot.transform.position);
                        chip.AddAbility(ab, true);
                        targetSlot.SetChip(chip);
                    }

                }
            }
            // The bomb's own slot is filled with an iced DummyChip before the bomb is destroyed.
            FreezeParentSlot();

            --SessionAssistant.main.matching;
            --SessionAssistant.main.animate;

            Destroy(gameObject);
        }

        private void FreezeParentSlot()
        {

            Abilities.IceAbility ab = ContentAssistant.main.GetItem<Abilities.IceAbility>("IceAbility");
            ab.SetPower(2);
            Slot parentSlot = this.parentSlot.slot;
            Chip dummy = ContentAssistant.main.GetItem<Chip>("DummyChip", parentSlot.transform.position);
            dummy.AddAbility(ab, true);
            parentSlot.SetChip(dummy);
            return;
        }

        private bool SlotClear(Slot targetSlot)
        {
            if (null != targetSlot.GetAbility<Abilities.HoneyAbility>())
            {
                return false;
            }
            if (null != targetSlot.GetBlock())
            {
                return false;
            }

            return true;
        }
    }
}
