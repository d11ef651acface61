using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Where the chips of a slot come from when it empties. Chips fall straight down from the cell
    /// above (or out of the input portal paired with this slot's output portal). A cell that no
    /// generator can reach straight from above lies in the shade of a block or of a chip held in
    /// place; it also takes chips sliding down from the upper left and upper right.
    /// </summary>
    public class SlotGravity : MonoBehaviour
    {
        [System.NonSerialized]
        public Slot slot;

        /// <summary>
        /// The slot straight above, or the paired input portal; null when nothing can come from
        /// there.
        /// </summary>
        [System.NonSerialized]
        public Slot source;

        public bool shaded;

        public readonly List<Slot> sideSources = new List<Slot>();

        /// <summary>
        /// Works out every slot's sources again, after blocks appeared or went away.
        /// </summary>
        public static void Reshading()
        {
            if (!FieldAssistant.main || FieldAssistant.main.field == null)
            {
                return;
            }

            List<Slot> slots = FieldAssistant.main.allSlots;
            foreach (Slot s in slots)
            {
                SlotGravity g = s.GetComponent<SlotGravity>();
                g.source = g.FindSource();
                g.sideSources.Clear();
            }

            Dictionary<Slot, bool> lit = new Dictionary<Slot, bool>();
            foreach (Slot s in slots)
            {
                s.GetComponent<SlotGravity>().shaded = !IsLit(s, lit, new HashSet<Slot>());
            }

            foreach (Slot s in slots)
            {
                SlotGravity g = s.GetComponent<SlotGravity>();
                if (!g.shaded || !Passable(s))
                {
                    continue;
                }
                Slot[] sides = { FieldAssistant.main.GetSlot(s.x - 1, s.y + 1), FieldAssistant.main.GetSlot(s.x + 1, s.y + 1) };
                foreach (Slot side in sides)
                {
                    if (side && Passable(side))
                    {
                        g.sideSources.Add(side);
                    }
                }
            }
        }

        /// <summary>
        /// A cell chips can pass: it takes part in gravity and holds no block, no obstacle and no
        /// chip held in place.
        /// </summary>
        static bool Passable(Slot s)
        {
            Chip chip = s.GetChip();
            return s.gravity && !s.LockGravity && !s.GetBlock() && !s.GetObstacle() && FieldAssistant.main.field.blocks[s.x, s.y] <= 0
                && !(chip && chip.LockGravity);
        }

        /// <summary>
        /// Lit: a generator, or fed straight from a lit cell.
        /// </summary>
        static bool IsLit(Slot s, Dictionary<Slot, bool> lit, HashSet<Slot> visiting)
        {
            bool result;
            if (lit.TryGetValue(s, out result))
            {
                return result;
            }
            if (!visiting.Add(s))
            {
                return false;
            }

            SlotGravity g = s.GetComponent<SlotGravity>();
            result = Passable(s) && (s.GetComponent<SlotGenerator>() != null || (g.source != null && IsLit(g.source, lit, visiting)));
            lit[s] = result;
            return result;
        }

        Slot FindSource()
        {
            Portal portal = slot.GetPortal();
            if (portal && !portal.isInput)
            {
                foreach (Slot s in FieldAssistant.main.allSlots)
                {
                    Portal other = s.GetPortal();
                    if (other && other.isInput && other.id == portal.id)
                    {
                        return s;
                    }
                }
            }

            Slot top = slot.topSlot;
            if (!top || !Passable(top) || slot.topWall || top.bottomWall)
            {
                return null;
            }
            Portal topPortal = top.GetPortal();
            if (topPortal && topPortal.isInput)
            {
                return null;
            }
            return top;
        }
    }
}
