/*
 * A field cell that keeps its own abilities in a list, its block in a field set by SetBlock, and
 * its chip through a SlotForChip found lazily on the same object. Board events and pointer input
 * walk a fixed chain, and the first handler that returns true ends it. Swap and click that nobody
 * handles are passed back to the visitor with the slot itself. Each lock property joins a settable
 * flag with the locks of the slot's abilities. The selection highlight is shown or hidden at once,
 * or faded by one tracked coroutine, so only one fade runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using Core.InputModule.Handlers;
using Match3Engine.Core.Ability;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// One cell of the field. It holds at most one chip (through its SlotForChip), an optional
    /// block, and abilities such as honey. Board events and input reach the slot's abilities
    /// first, then its block, then its chip.
    /// </summary>
    public class Slot : MonoBehaviour, IAbilityRoot, IInputHandler
    {
        /// <summary>
        /// Grid coordinates, used by CanHoldFallingChip as the index into field.blocks.
        /// </summary>
        public int x;
        public int y;

        /// <summary>
        /// False while something (a bush, a multi block) keeps chips from falling into, out of or
        /// through this cell.
        /// </summary>
        public bool gravity = true;

        public bool locked;
        /// <summary>
        /// While set, CanHoldFallingChip refuses the cell, so neither gravity nor a generator puts
        /// a chip here.
        /// </summary>
        public bool waitChip;

        /// <summary>
        /// SlotGravity.FindSource reads this cell's topWall and the upper cell's bottomWall to cut
        /// the straight-down feed.
        /// </summary>
        public bool leftWall;
        public bool rightWall;
        public bool topWall;
        public bool bottomWall;

        /// <summary>
        /// Neighbours are filled at runtime rather than saved with the object; the Side indexer
        /// reads them.
        /// </summary>
        [System.NonSerialized]
        public Slot topSlot;
        [System.NonSerialized]
        public Slot bottomSlot;
        [System.NonSerialized]
        public Slot leftSlot;
        [System.NonSerialized]
        public Slot rightSlot;

        /// <summary>
        /// Optional; each selection method returns early when it is unassigned.
        /// </summary>
        [SerializeField]
        SpriteRenderer selection;

        SlotForChip _slotForChip;
        Block _block;
        /// <summary>
        /// Own lock flags; the setters write only these, so setting false does not lift a lock held
        /// by an ability.
        /// </summary>
        bool _lockSwap;
        bool _lockMatch;
        bool _lockGravity;
        /// <summary>
        /// The running fade, kept so a later show or hide can stop it before it changes the
        /// highlight.
        /// </summary>
        Coroutine _hideSelection;

        /// <summary>
        /// The slot's own abilities. The list may keep destroyed ones, which EmptyAbilityList
        /// prunes and GetAbility skips.
        /// </summary>
        readonly List<Ability> _abilities = new List<Ability>();

        public Slot this[Side side]
        {
            get
            {
                switch (side)
                {
                    case Side.Top:
                        return topSlot;
                    case Side.Bottom:
                        return bottomSlot;
                    case Side.Left:
                        return leftSlot;
                    case Side.Right:
                        return rightSlot;
                    // Side.Null, or any value outside the four sides, gives null, the same as a
                    // missing neighbour.
                    default:
                        return null;
                }
            }
        }

        public int X
        {
            get { return x; }
        }

        public int Y
        {
            get { return y; }
        }

        public bool LockSwap
        {
            // Locked if the own flag is set or any own ability reports LockSwap; an ability's lock
            // cannot be cleared from here.
            get { return _lockSwap || AbilitiesLock(a => a.LockSwap); }
            set { _lockSwap = value; }
        }

        public bool LockMatch
        {
            get { return _lockMatch || AbilitiesLock(a => a.LockMatch); }
            set { _lockMatch = value; }
        }

        public bool LockGravity
        {
            get { return _lockGravity || AbilitiesLock(a => a.LockGravity); }
            set { _lockGravity = value; }
        }

        /// <summary>
        /// Only the slot's own abilities; the chip's are asked through the chip.
        /// </summary>
        public bool EmptyAbilityList
        {
            get
            {
                // Destroyed Unity objects test false, so they are dropped before counting and do
                // not keep the cell busy.
                _abilities.RemoveAll(a => !a);
                return _abilities.Count == 0;
            }
        }

        public SlotForChip SlotForChip
        {
            get
            {
                // Looked up once and cached; if the component is destroyed the check fails and it
                // is looked up again.
                if (!_slotForChip)
                {
                    _slotForChip = GetComponent<SlotForChip>();
                }
                return _slotForChip;
            }
        }

        public Collider2D Collider
        {
            // Not cached; each read does a fresh GetComponent.
            get { return GetComponent<Collider2D>(); }
        }

        void Awake()
        {
            if (selection)
            {
                // The highlight starts hidden.
                selection.gameObject.SetActive(false);
            }
        }

        public Chip GetChip()
        {
            return SlotForChip ? SlotForChip.GetChip() : null;
        }

        public void SetChip(Chip chip)
        {
            SlotForChip.SetChip(chip);
        }

        public Block GetBlock()
        {
            // Turns a destroyed block into a true null, so callers that test the result against
            // null get the right answer.
            return _block ? _block : null;
        }

        public void SetBlock(Block block)
        {
            _block = block;
        }

        public Immovable GetObstacle()
        {
            return GetComponent<Immovable>();
        }

        public Transporter GetTransporter()
        {
            return GetComponent<Transporter>();
        }

        public Collector GetCollector()
        {
            return GetComponent<Collector>();
        }

        public Portal GetPortal()
        {
            return GetComponent<Portal>();
        }

        /// <summary>
        /// True when chips may be put here by gravity or a generator: the cell takes part in
        /// gravity and has no block, obstacle or marked block level.
        /// </summary>
        public bool CanHoldFallingChip()
        {
            // LockGravity here also counts the slot's abilities, so an ability alone can keep
            // falling chips out.
            if (!gravity || waitChip || GetBlock() || GetObstacle() || LockGravity)
            {
                return false;
            }
            // Without a field the block grid is not read. Otherwise a positive entry rejects the
            // cell: blocks[x, y] = 2 gives false, and 0 gives true.
            Field field = FieldAssistant.main.field;
            return field == null || field.blocks[x, y] <= 0;
        }

        public void ShowSelection()
        {
            if (!selection)
            {
                return;
            }
            // A pending fade is stopped so it cannot hide the highlight that is about to be shown.
            if (_hideSelection != null)
            {
                StopCoroutine(_hideSelection);
                _hideSelection = null;
            }
            selection.gameObject.SetActive(true);
            // Resets the alpha, which a stopped fade may have left partly lowered.
            selection.color = Color.white;
        }

        public void HideSelection()
        {
            if (!selection)
            {
                return;
            }
            if (_hideSelection != null)
            {
                StopCoroutine(_hideSelection);
                _hideSelection = null;
            }
            selection.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fades the highlight out over duration seconds, starting after delay.
        /// </summary>
        public void HideSelection(float delay, float duration)
        {
            // StartCoroutine fails on an inactive object, so the call is dropped instead.
            if (!selection || !gameObject.activeInHierarchy)
            {
                return;
            }
            if (_hideSelection != null)
            {
                // Replaces any running fade, so the new delay and duration take over.
                StopCoroutine(_hideSelection);
            }
            _hideSelection = StartCoroutine(HideSelectionRoutine(delay, duration));
        }

        /// <summary>
        /// A blast reaches this cell: the slot's abilities, then the block, then the chip may take
        /// it.
        /// </summary>
        public void ProcessExplode(Explosion type)
        {
            foreach (Ability ability in Abilities())
            {
                if (ability.OnExplode(type))
                {
                    return;
                }
            }

            Block block = GetBlock();
            // A block takes the whole blast through TryCrush, and the chip under it is not
            // touched.
            if (block)
            {
                block.TryCrush();
                return;
            }

            Chip chip = GetChip();
            // A chip already being destroyed is skipped, so a second blast does not explode it
            // again.
            if (chip && !chip.destroing)
            {
                chip.Explode(type);
            }
        }

        /// <summary>
        /// The chip of this cell is part of a match.
        /// </summary>
        public bool ProcessMatch()
        {
            foreach (Ability ability in Abilities())
            {
                if (ability.OnMatch())
                {
                    return true;
                }
            }

            Block block = GetBlock();
            // A block that does not take the match lets it go on to the chip.
            if (block && block.ProcessMatchIn())
            {
                return true;
            }

            Chip chip = GetChip();
            return chip && chip.Match();
        }

        /// <summary>
        /// A match of chips with id nearId ended next to this cell.
        /// </summary>
        public bool ProcessMatchNear(int nearId)
        {
            foreach (Ability ability in Abilities())
            {
                if (ability.OnMatchNear(nearId))
                {
                    return true;
                }
            }

            Block block = GetBlock();
            // Unlike ProcessMatch, a present block ends the chain whatever it returns.
            if (block)
            {
                return block.ProcessMatchNear(nearId);
            }

            Chip chip = GetChip();
            return chip && !chip.destroing && chip.MatchNear(nearId);
        }

        /// <summary>
        /// A booster used on this cell. The hammer hits what is on top and reports whether
        /// anything was there to hit.
        /// </summary>
        public bool ProcessBooster(BoosterType type)
        {
            if (type != BoosterType.Hammer)
            {
                return false;
            }

            // EmptyAbilityList also prunes destroyed abilities. A cell with no ability, block or
            // chip gives false, and no explosion is made.
            bool hit = !EmptyAbilityList || GetBlock() || GetChip();
            if (hit)
            {
                ProcessExplode(Explosion.Physical);
            }
            return hit;
        }

        public T GetAbility<T>() where T : Ability
        {
            // Own abilities come first, then the chip's, and the first of type T found wins.
            foreach (Ability ability in _abilities)
            {
                if (ability && ability is T)
                {
                    return (T)ability;
                }
            }
            Chip chip = GetChip();
            return chip ? chip.GetAbility<T>() : null;
        }

        /// <summary>
        /// Puts the ability on the cell, above whatever stands in it.
        /// </summary>
        public void AddAbility(Ability ability, bool focus)
        {
            _abilities.Add(ability);
            ability.SetRoot(this);
            ability.transform.SetParent(transform, false);
            ability.transform.localPosition = Vector3.zero;
            // Layer is 10 plus the new count, so the first ability added gets 11 and the second
            // gets 12, placing later ones above earlier ones.
            ability.SetLayer(10 + _abilities.Count);
            if (focus)
            {
                ability.OnFocused();
            }
        }

        public void RemoveAbility<T>(T ability) where T : Ability
        {
            // Hooks run only for an ability that was really in the list; the transform is not
            // reparented here.
            if (_abilities.Remove(ability))
            {
                ability.OnUnfocused();
                ability.SetRoot(null);
            }
        }

        public void OnPointerDown(IHandlerVisitor visitor)
        {
            // Down, up and move reach only the abilities, with no block, chip or visitor fallback.
            foreach (Ability ability in Abilities())
            {
                if (ability.OnPressDown(visitor))
                {
                    return;
                }
            }
        }

        public void OnPointerUp(IHandlerVisitor visitor)
        {
            foreach (Ability ability in Abilities())
            {
                if (ability.OnPressUp(visitor))
                {
                    return;
                }
            }
        }

        public void OnPointerMove(IHandlerVisitor visitor, Vector3 position)
        {
            foreach (Ability ability in Abilities())
            {
                if (ability.OnMove(visitor, position))
                {
                    return;
                }
            }
        }

        public void OnPointerSwap(IHandlerVisitor visitor, Side swapSide)
        {
            foreach (Ability ability in Abilities())
            {
                if (ability.OnSwap(visitor, swapSide))
                {
                    return;
                }
            }

            Block block = GetBlock();
            if (block && block.OnSwap(visitor, swapSide))
            {
                return;
            }

            Chip chip = GetChip();
            if (chip && chip.Swap(visitor, swapSide))
            {
                return;
            }

            // Nothing took the swap, so the visitor gets the slot itself.
            visitor.OnSwap(this, swapSide);
        }

        public void OnPointerClick(IHandlerVisitor visitor)
        {
            foreach (Ability ability in Abilities())
            {
                if (ability.OnClick(visitor))
                {
                    return;
                }
            }

            Block block = GetBlock();
            if (block && block.OnClick(visitor))
            {
                return;
            }

            Chip chip = GetChip();
            if (chip && chip.Click(visitor))
            {
                return;
            }

            visitor.OnClick(this);
        }

        List<Ability> Abilities()
        {
            // Every handler uses this order, so the same ability takes precedence for blasts,
            // matches and input.
            return Ability.TopFirst(_abilities);
        }

        bool AbilitiesLock(System.Func<Ability, bool> predicate)
        {
            // Only the slot's own list; a chip's locks are not part of this check.
            return Ability.AnyLocks(_abilities, predicate);
        }

        IEnumerator HideSelectionRoutine(float delay, float duration)
        {
            yield return new WaitForSeconds(delay);

            float time = 0f;
            Color color = Color.white;
            while (time < duration)
            {
                time += Time.deltaTime;
                // Alpha falls linearly: with duration 0.5, after 0.25 seconds alpha is 0.5. A
                // duration of 0 skips the loop and hides at once after the delay.
                color.a = 1f - Mathf.Clamp01(time / duration);
                selection.color = color;
                yield return null;
            }
            selection.gameObject.SetActive(false);
            // White is restored so the next ShowSelection starts fully opaque, and the handle is
            // cleared.
            selection.color = Color.white;
            _hideSelection = null;
        }
    }
}
