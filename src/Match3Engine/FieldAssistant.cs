/*
 * Builds a level's board from FieldData and answers questions about it during play. CreateField
 * clears the old board and runs its passes in a fixed order: slots for existing cells, neighbour
 * links and wall mirroring, then blocks, jelly and honey, photo gnomes, chips for uncovered cells,
 * and finally pumpkins. The order matters because each pass reads what the earlier ones made: the
 * chip pass skips cells that have blocks, and pumpkins attach to chips that already exist. During
 * play, GetSlot and GetJelly map grid coordinates to objects and return null outside the grid. A
 * type-keyed cache lists board items. The random-slot helpers pick cells in which new bombs and
 * rainbows from ContentAssistant take the place of the old chip.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Abilities;
using Match3Level;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Match3Engine
{
    /// <summary>
    /// Builds the field of a level and owns it: the slots, the chips and a cache of the board items
    /// by type. It also makes the chips that appear during play (generated chips, bombs,
    /// rainbows). Slot (x, y) stands at x to the right and y up from the bottom-left cell, one
    /// unit apart, with the field centred on this object.
    /// </summary>
    public class FieldAssistant : MonoBehaviour
    {
        /// <summary>
        /// Goal ids of field elements that are not chip colours.
        /// </summary>
        public enum ElementsIds
        {
            PHOTO = 11,
            DIAMOND = 12,
            LIZARD = 15,
            ICE = 1003
        }

        /// <summary>
        /// World distance between neighbouring slot centres. SlotPosition and the shift in
        /// AddPowerup both scale by it.
        /// </summary>
        public const float SlotOffset = 1f;

        /// <summary>
        /// Set by Awake to the newest instance. The static height property reads the board through
        /// it.
        /// </summary>
        public static FieldAssistant main;

        /// <summary>
        /// Grid size and the block level of each cell. AttachBlock and CreateCellChip write levels
        /// into it, and a positive level makes the random-slot search treat the cell as covered.
        /// </summary>
        public Field field;

        /// <summary>
        /// Filled in creation order, x outer and y inner. Cells whose data does not exist have no
        /// entry here.
        /// </summary>
        public List<Slot> allSlots = new List<Slot>();
        public List<SlotForChip> allSlotsForChip = new List<SlotForChip>();
        public List<Chip> allChips = new List<Chip>();
        public List<SlotGenerator> allSlotGenerators = new List<SlotGenerator>();

        /// <summary>
        /// Indexed [x, y] and sized to the whole grid. Missing cells stay null. ClearField sets the
        /// array to null, which makes GetSlot return null for every cell.
        /// </summary>
        Slot[,] _slots;
        Jelly[,] _jellies;
        /// <summary>
        /// Keyed by exact runtime type, so an item of a subclass is listed only under that
        /// subclass, never under its base type.
        /// </summary>
        readonly Dictionary<Type, List<MonoBehaviour>> _cache = new Dictionary<Type, List<MonoBehaviour>>();

        public static int height
        {
            // Returns 0 while no board or field exists, so callers can read it before a level
            // loads.
            get { return main && main.field != null ? main.field.height : 0; }
        }

        /// <summary>
        /// main keeps the last board after it is destroyed, as the behaviours that unsubscribe from
        /// its generators in their own OnDestroy expect; `if (main)` tells it is gone.
        /// </summary>
        void Awake()
        {
            main = this;
        }

        /// <summary>
        /// Replaces the board with the one described by data: slots and their walls, generators,
        /// collectors and portals, then blocks, grass, honey, chips and their ice and locks. Cells
        /// without a chip id get random chips that make no match.
        /// </summary>
        public void CreateField(Field newField, FieldData data)
        {
            // Destroy is deferred to the end of the frame, so the old slot objects still exist
            // while the new ones are made. The lists and arrays are reset at once, so lookups
            // reach only new slots.
            ClearField();

            field = newField;
            _slots = new Slot[field.width, field.height];
            _jellies = new Jelly[field.width, field.height];

            for (int x = 0; x < field.width; x++)
            {
                for (int y = 0; y < field.height; y++)
                {
                    CellData cell = data[x, y];
                    // Cells marked as not existing get no slot, which leaves holes that GetSlot
                    // reports as null.
                    if (cell.exists)
                    {
                        CreateSlot(x, y, cell);
                    }
                }
            }

            // Linking waits until every slot exists, because a slot's right and top neighbours are
            // created later in the loop.
            LinkSlots();

            // Counts the honey actually placed, so the goal count written below matches the board.
            int honeyCount = 0;
            foreach (Slot slot in allSlots)
            {
                CellData cell = data[slot.x, slot.y];
                CreateBlocks(slot, cell);
                if (0 < cell.leaf)
                {
                    CreateJelly(slot, cell.leaf);
                }
                if (0 < cell.yogurt)
                {
                    HoneyAbility honey = ContentAssistant.main.GetItem<HoneyAbility>("HoneyAbility", slot.transform.position);
                    honey.Initialize();
                    slot.AddAbility(honey, true);
                    honeyCount++;
                }
            }

            // The goal's count is overwritten with the number of cells that got honey. Cells that
            // do not exist are not in allSlots and add nothing.
            if (data.yogurt != null)
            {
                data.yogurt.count = honeyCount;
            }

            if (data.photoFragments != null)
            {
                foreach (PhotoFragment fragment in data.photoFragments)
                {
                    Gnome gnome = ContentAssistant.main.GetItem<Gnome>("Gnome", SlotPosition(fragment.x, fragment.y));
                    // Passes the fragment's first corner and its opposite corner, both inclusive.
                    // For example, a 2-by-3 fragment at (4, 1) spans (4, 1) to (5, 3).
                    gnome.Initialize(fragment.x, fragment.y, fragment.x + fragment.width - 1, fragment.y + fragment.height - 1);
                }
            }

            // Chips come after all blocks, so a cell whose slot has a block or obstacle, or whose
            // level in field.blocks is positive, gets no chip here.
            foreach (Slot slot in allSlots)
            {
                CellData cell = data[slot.x, slot.y];
                if (slot.GetBlock() || slot.GetObstacle() || 0 < field.blocks[slot.x, slot.y])
                {
                    continue;
                }
                // Can return null, and the cell is then left empty. Some kinds also attach blocks
                // or slot abilities as they are made.
                Chip chip = CreateCellChip(slot, cell);
                if (chip)
                {
                    slot.SetChip(chip);
                    chip.transform.position = slot.transform.position;
                    // Ice and locks are added only once the chip sits in its slot.
                    AddChipAbilities(chip, cell);
                }
            }

            // Pumpkins are made last because they attach themselves to the chips of the cells they
            // cover, and those chips must already exist.
            foreach (Slot slot in allSlots)
            {
                CellData cell = data[slot.x, slot.y];
                if (0 < cell.pumpkinCapacity)
                {
                    CreatePumpkin(slot, cell);
                }
            }

            SlotGravity.Reshading();
        }

        public Slot GetSlot(int x, int y)
        {
            // Coordinates outside the grid, including the negative ones that neighbour lookups
            // produce at the edge, return null instead of throwing. LinkSlots relies on this at
            // the border.
            if (_slots == null || x < 0 || y < 0 || x >= field.width || y >= field.height)
            {
                return null;
            }
            Slot slot = _slots[x, y];
            // Unity's null check turns a destroyed slot into a real null, so callers can test the
            // result either way.
            return slot ? slot : null;
        }

        public Jelly GetJelly(int x, int y)
        {
            if (_jellies == null || x < 0 || y < 0 || x >= field.width || y >= field.height)
            {
                return null;
            }
            Jelly jelly = _jellies[x, y];
            return jelly ? jelly : null;
        }

        public Vector3 SlotPosition(int x, int y)
        {
            // Centres the grid on this object. On a 9-wide field, column 0 sits at -4 and column 8
            // at +4. On an 8-wide field the columns fall on half units, from -3.5 to 3.5.
            return transform.position + new Vector3((x - (field.width - 1) * 0.5f) * SlotOffset, (y - (field.height - 1) * 0.5f) * SlotOffset, 0f);
        }

        public void CacheItem(MonoBehaviour item)
        {
            // No duplicate check is made, so an item cached twice is listed twice.
            ForceCachedItemsList(item.GetType()).Add(item);
        }

        public void RemoveCachedItem(MonoBehaviour item)
        {
            List<MonoBehaviour> list;
            if (_cache.TryGetValue(item.GetType(), out list))
            {
                // Removes only the first occurrence. Nothing happens for an item, or a type, that
                // was never cached.
                list.Remove(item);
            }
        }

        /// <summary>
        /// The live list of cached items of exactly this type, or null when none was ever cached.
        /// </summary>
        public List<MonoBehaviour> GetCachedItems(Type type)
        {
            List<MonoBehaviour> list;
            return _cache.TryGetValue(type, out list) ? list : null;
        }

        /// <summary>
        /// A copy of the cached items of type T, or null when none was ever cached.
        /// </summary>
        public List<T> GetCachedItems<T>() where T : MonoBehaviour
        {
            List<MonoBehaviour> list = GetCachedItems(typeof(T));
            if (list == null)
            {
                return null;
            }
            List<T> result = new List<T>(list.Count);
            foreach (MonoBehaviour item in list)
            {
                // Destroyed items still in the live list fail Unity's null check and are skipped,
                // so the copy can be shorter than the list. The cast cannot fail because the list
                // is keyed by exact type.
                if (item)
                {
                    result.Add((T)item);
                }
            }
            return result;
        }

        public bool HasCachedItems(Type type)
        {
            List<MonoBehaviour> list = GetCachedItems(type);
            // Counts every entry still in the list, including a destroyed item that has not been
            // removed yet.
            return list != null && 0 < list.Count;
        }

        /// <summary>
        /// The live list of cached items of this type, made empty if none exists yet, so it fills
        /// as items appear.
        /// </summary>
        public List<MonoBehaviour> ForceCachedItemsList(Type type)
        {
            List<MonoBehaviour> list;
            if (!_cache.TryGetValue(type, out list))
            {
                list = new List<MonoBehaviour>();
                _cache.Add(type, list);
            }
            return list;
        }

        /// <summary>
        /// A random slot holding a plain coloured chip that may be replaced, in a cell nothing
        /// locks.
        /// </summary>
        public Slot GetRandomSlotToReplaceChip()
        {
            // Leaves out covered cells, busy chips and chips needed for goals. It keeps slots
            // whose chip has a SimpleChip component and that the session does not lock.
            return GetRandomSlotToReplaceChip(false, s => s.GetChip() && s.GetChip().GetComponent<SimpleChip>(), true, true, s => !SessionAssistant.IsSlotLocked(s));
        }

        /// <summary>
        /// A random slot that passes filter and lockFilter. Unless withCovered is set, cells under
        /// a block, an obstacle or an ability are left out; checkReplace leaves out chips that may
        /// not be replaced, and checkGoals chips the level still needs for a goal.
        /// </summary>
        public Slot GetRandomSlotToReplaceChip(bool withCovered, Func<Slot, bool> filter, bool checkReplace, bool checkGoals, Func<Slot, bool> lockFilter)
        {
            List<Slot> candidates = new List<Slot>();
            foreach (Slot slot in allSlots)
            {
                // A positive level in field.blocks counts as cover even when the slot has no block
                // object, as in a cell holding a BlockChip.
                if (!withCovered && (slot.GetBlock() || slot.GetObstacle() || !slot.EmptyAbilityList || 0 < field.blocks[slot.x, slot.y]))
                {
                    continue;
                }
                Chip chip = slot.GetChip();
                // An empty slot passes every chip check and is judged by the filters alone.
                if (chip)
                {
                    // Chips that are being destroyed, moving, matching or swapping are left out.
                    if (chip.destroing || chip.move || chip.matching || chip.swapping)
                    {
                        continue;
                    }
                    if (checkReplace && (chip.LockReplace || !chip.EmptyAbilityList))
                    {
                        continue;
                    }
                    // The goal check runs only while a session logic exists. Without one, every
                    // chip passes it.
                    if (checkGoals && SessionAssistant.logic && !SessionAssistant.logic.CanReplaceItem(chip.id))
                    {
                        continue;
                    }
                }
                if ((filter == null || filter(slot)) && (lockFilter == null || lockFilter(slot)))
                {
                    candidates.Add(slot);
                }
            }
            // The integer form of Random.Range excludes its upper bound, so each index from 0 to
            // Count - 1 can be drawn. An empty list gives null.
            return 0 < candidates.Count ? candidates[Random.Range(0, candidates.Count)] : null;
        }

        public Slot GetRandomSlot(Func<Slot, bool> filter, Func<Slot, bool> secondFilter)
        {
            // Unlike the replace search, this one applies no cover or chip checks; the two filters
            // alone decide.
            List<Slot> candidates = allSlots.FindAll(s => (filter == null || filter(s)) && (secondFilter == null || secondFilter(s)));
            return 0 < candidates.Count ? candidates[Random.Range(0, candidates.Count)] : null;
        }

        /// <summary>
        /// Turns a random plain chip into a bomb of the given radius (1 a bomb, 2 dynamite, 3 a
        /// warhead).
        /// </summary>
        public void ReplaceRandomChipToPowerup(int radius)
        {
            Slot slot = GetRandomSlotToReplaceChip();
            if (slot)
            {
                // A zero shift makes the bomb appear right on the slot.
                AddPowerup(slot.x, slot.y, radius, 0, 0);
            }
        }

        public void ReplaceRandomChipToRainbow()
        {
            Slot slot = GetRandomSlotToReplaceChip();
            if (slot)
            {
                GetNewRainbow(slot.x, slot.y, slot.transform.position, false, 0);
            }
        }

        /// <summary>
        /// Puts a bomb of the given radius in slot (x, y) in place of its chip. It appears shiftX,
        /// shiftY cells away and moves in.
        /// </summary>
        public Bomb AddPowerup(int x, int y, int radius, int shiftX, int shiftY)
        {
            Slot slot = GetSlot(x, y);
            // Returns null and makes no bomb when there is no slot at (x, y).
            if (!slot)
            {
                return null;
            }
            Vector3 position = slot.transform.position + new Vector3(shiftX, shiftY, 0f) * SlotOffset;
            Bomb bomb = GetNewBomb(radius, position);
            ReplaceChip(slot, bomb);
            return bomb;
        }

        /// <summary>
        /// Makes a rainbow at position. A flying rainbow is left outside the field for the caller
        /// to place; otherwise it takes the place of slot (x, y)'s chip.
        /// </summary>
        public Chip GetNewRainbow(int x, int y, Vector3 position, bool flying, int energy)
        {
            Chip chip = ContentAssistant.main.GetItem<Chip>("Rainbow", position, go => go.GetComponent<Chip>().id = (int)ChipType.Rainbow);
            chip.GetComponent<Rainbow>().energy = energy;
            // A flying rainbow ignores x and y and is not put in any slot. CreateCellChip uses
            // this so that CreateField can place the chip itself.
            if (!flying)
            {
                Slot slot = GetSlot(x, y);
                if (slot)
                {
                    ReplaceChip(slot, chip);
                }
            }
            return chip;
        }

        public Bomb GetNewBomb(int radius, Vector3 position)
        {
            // The radius is clamped to 0..3, and the id follows from it. For example, radius 2
            // gives BombR0 + 2, and radius 5 becomes 3.
            radius = Mathf.Clamp(radius, 0, 3);
            return ContentAssistant.main.GetItem<Bomb>("Bomb", position, go =>
            {
                Bomb bomb = go.GetComponent<Bomb>();
                bomb.Radius = radius;
                bomb.id = (int)ChipType.BombR0 + radius;
            });
        }

        /// <summary>
        /// A corn firework of the given colour.
        /// </summary>
        public Chip GetNewFirework(int color, Vector3 position)
        {
            Chip corn = ContentAssistant.main.GetItem<Chip>("Corn", position, go => go.GetComponent<Firework>().sprites = new Sprite[0]);
            Firework firework = corn.GetComponent<Firework>();
            // Id is set before Initialize is called.
            firework.Id = color;
            firework.Initialize();
            return corn;
        }

        public Chip GetNewSimpleChip(int color, Vector3 position)
        {
            Chip chip = ContentAssistant.main.GetItem<Chip>("SimpleChip", position, go => go.GetComponent<Chip>().id = color);
            // Each new colour chip is reported to ChipSet.
            ChipSet.OnCreate(color);
            return chip;
        }

        /// <summary>
        /// A chip for an id drawn from the chip set: a colour, an acorn, a juice drop, an ice
        /// mushroom or another collectible.
        /// </summary>
        public Chip GetNewChip(int id, Vector3 position)
        {
            Chip chip;
            switch ((ChipType)id)
            {
                case ChipType.Nut:
                    chip = ContentAssistant.main.GetItem<Chip>("Acorn", position, go => go.GetComponent<Chip>().id = id);
                    break;
                case ChipType.JamSource:
                    // A JamSource cell makes a juice drop whose id is SpiderJam, while the
                    // OnCreate call below still reports JamSource.
                    chip = ContentAssistant.main.GetItem<Chip>("Juice", position, go => go.GetComponent<Chip>().id = (int)ChipType.SpiderJam);
                    break;
                case ChipType.IceMushroomJam:
                    chip = ContentAssistant.main.GetItem<Chip>("IceMushroom", position, go => go.GetComponent<Chip>().id = id);
                    break;
                case ChipType.SantaHat:
                    chip = ContentAssistant.main.GetItem<Chip>("SantaHat", position, go => go.GetComponent<Chip>().id = id);
                    break;
                case ChipType.Snowflake:
                    chip = ContentAssistant.main.GetItem<Chip>("Snowflake", position, go => go.GetComponent<Chip>().id = id);
                    break;
                case ChipType.Cap:
                    chip = ContentAssistant.main.GetItem<Chip>("Cap", position, go => go.GetComponent<Chip>().id = id);
                    break;
                default:
                    // Every other id, colours included, goes to GetNewSimpleChip. That method
                    // reports to ChipSet itself, so this return skips the OnCreate below and the
                    // chip is not counted twice.
                    return GetNewSimpleChip(id, position);
            }
            ChipSet.OnCreate(id);
            return chip;
        }

        /// <summary>
        /// Puts chip in the slot at once, removing the chip that stood there without any effect.
        /// </summary>
        public void ReplaceChip(Slot slot, Chip chip)
        {
            Chip old = slot.GetChip();
            // The old != chip check keeps a chip that is placed again in its own slot from being
            // destroyed.
            if (old && old != chip)
            {
                old.ParentRemove();
                Destroy(old.gameObject);
            }
            slot.SetChip(chip);
        }

        void ClearField()
        {
            // Removes every child of this object, which includes each slot and everything parented
            // under it, such as water, blocks and jelly.
            for (int i = transform.childCount - 1; 0 <= i; i--)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            allSlots.Clear();
            allSlotsForChip.Clear();
            allChips.Clear();
            allSlotGenerators.Clear();
            // The cache is emptied together with the board, so items must register again after
            // each CreateField.
            _cache.Clear();
            _slots = null;
            _jellies = null;
        }

        void CreateSlot(int x, int y, CellData cell)
        {
            Vector3 position = SlotPosition(x, y);
            GameObject go = ContentAssistant.main.GetItem("Slot", position);
            go.name = "Slot_" + x + "_" + y;
            // worldPositionStays is true, so the slot keeps the world position that SlotPosition
            // computed.
            go.transform.SetParent(transform, true);

            Slot slot = go.GetComponent<Slot>();
            slot.x = x;
            slot.y = y;
            slot.leftWall = cell.borderLeft;
            slot.rightWall = cell.borderRight;
            slot.topWall = cell.borderUpper;
            slot.bottomWall = cell.borderDown;

            SlotForChip slotForChip = go.GetComponent<SlotForChip>();
            slotForChip.slot = slot;
            // Both components take the same slot, and SlotForChip is also listed in
            // allSlotsForChip.
            go.GetComponent<SlotGravity>().slot = slot;

            GameObject water = ContentAssistant.main.GetItem("Water", position);
            water.transform.SetParent(go.transform, true);

            if (cell.birth)
            {
                SlotGenerator generator = go.AddComponent<SlotGenerator>();
                generator.slot = slot;
                allSlotGenerators.Add(generator);
            }
            if (cell.collector)
            {
                go.AddComponent<Collector>();
            }
            if (cell.rabbitHole != 0)
            {
                Portal portal = go.AddComponent<Portal>();
                // The sign of rabbitHole picks the end and its size gives the id. For example, 3
                // makes an input with id 3, and -3 makes an output with id 3.
                portal.id = Mathf.Abs(cell.rabbitHole);
                portal.isInput = 0 < cell.rabbitHole;
            }
            if (0 < cell.streamNum)
            {
                Transporter transporter = go.AddComponent<Transporter>();
                transporter.streamNum = cell.streamNum;
                transporter.streamLength = cell.streamLenght;
                transporter.head = cell.streamCel;
            }
            if (cell.whole)
            {
                go.AddComponent<Immovable>();
            }

            // Registered in the grid only after all components are added, so GetSlot finds the
            // finished slot.
            _slots[x, y] = slot;
            allSlots.Add(slot);
            allSlotsForChip.Add(slotForChip);
        }

        void LinkSlots()
        {
            foreach (Slot slot in allSlots)
            {
                slot.topSlot = GetSlot(slot.x, slot.y + 1);
                slot.bottomSlot = GetSlot(slot.x, slot.y - 1);
                slot.leftSlot = GetSlot(slot.x - 1, slot.y);
                slot.rightSlot = GetSlot(slot.x + 1, slot.y);
            }
            // Walls are mirrored: a wall set on either side of a border is copied to the
            // neighbour, so both slots agree. A wall at the field edge, or next to a missing cell,
            // has no neighbour and stays one-sided.
            foreach (Slot slot in allSlots)
            {
                if (slot.leftWall && slot.leftSlot)
                {
                    slot.leftSlot.rightWall = true;
                }
                if (slot.rightWall && slot.rightSlot)
                {
                    slot.rightSlot.leftWall = true;
                }
                if (slot.topWall && slot.topSlot)
                {
                    slot.topSlot.bottomWall = true;
                }
                if (slot.bottomWall && slot.bottomSlot)
                {
                    slot.bottomSlot.topWall = true;
                }
            }
        }

        void CreateBlocks(Slot slot, CellData cell)
        {
            Vector3 position = slot.transform.position;
            // Only the first branch that matches runs, so a cell gets at most one block. A
            // non-empty oldRock string also makes a stone.
            if (cell.rock || !string.IsNullOrEmpty(cell.oldRock))
            {
                AttachBlock(ContentAssistant.main.GetItem<Stone>("Stone", position), slot, 1);
            }
            else if (0 < cell.boxLevel && (1 < cell.width || 1 < cell.height))
            {
                // A box wider or taller than one cell becomes a MultiBlock with one sprite entry
                // per level. A size below 1 is raised to 1.
                int level = cell.boxLevel;
                MultiBlock multiBlock = ContentAssistant.main.GetItem<MultiBlock>("MultiBlock", position, go =>
                {
                    MultiBlock m = go.GetComponent<MultiBlock>();
                    m.width = Mathf.Max(1, cell.width);
                    m.height = Mathf.Max(1, cell.height);
                    m.sprites = new Sprite[level];
                });
                AttachBlock(multiBlock, slot, level);
            }
            else if (cell.isFruitBox)
            {
                // A fruit box gets level 1 or more even when boxLevel is 0.
                AttachBlock(ContentAssistant.main.GetItem<BerriesBush>("BerriesBush", position), slot, Mathf.Max(1, cell.boxLevel));
            }
            else if (0 < cell.boxLevel && !cell.blockFull && string.IsNullOrEmpty(cell.oldBlockFull))
            {
                // A plain block is made only when the cell is not a full block. Full blocks become
                // BlockChip chips in CreateCellChip.
                AttachBlock(ContentAssistant.main.GetItem<Block>("Block", position), slot, cell.boxLevel);
            }
            else if (0 <= cell.colorBlock)
            {
                // Any colorBlock of 0 or more makes a flowerbed; only negative values mean none.
                Flowerbed flowerbed = ContentAssistant.main.GetItem<Flowerbed>("Flowerbed", position);
                flowerbed.id = cell.colorBlock;
                AttachBlock(flowerbed, slot, 1);
            }
            else if (0 < cell.bottleCapacity)
            {
                ColorBottle bottle = ContentAssistant.main.GetItem<ColorBottle>("ColorBottle", position);
                bottle.SetData(cell.bottleCapacity, cell.bottleTargetColors);
                AttachBlock(bottle, slot, 1);
            }
        }

        void AttachBlock(Block block, Slot slot, int level)
        {
            block.transform.SetParent(slot.transform, true);
            block.slot = slot;
            block.level = level;
            // A MultiBlock is neither set on the slot nor written to field.blocks here, unlike
            // every other block.
            if (!(block is MultiBlock))
            {
                slot.SetBlock(block);
                field.blocks[slot.x, slot.y] = level;
            }
            // Initialize runs only after slot and level are set.
            block.Initialize();
        }

        void CreateJelly(Slot slot, int level)
        {
            Jelly jelly = ContentAssistant.main.GetItem<Jelly>("Jelly", slot.transform.position);
            jelly.transform.SetParent(slot.transform, true);
            jelly.slot = slot;
            jelly.level = level;
            // Recorded so that GetJelly can find the jelly by grid coordinates.
            _jellies[slot.x, slot.y] = jelly;
        }

        /// <summary>
        /// The chip a cell starts with, by its chip id; -1 gives a random colour.
        /// </summary>
        Chip CreateCellChip(Slot slot, CellData cell)
        {
            Vector3 position = slot.transform.position;

            // The checks run in a fixed order, and the first match decides the chip: mud or coins,
            // then lizard, corn, full block, lawnmower, riddle box and coloured item. After that
            // comes the fruit id.
            if (!string.IsNullOrEmpty(cell.oldMud) || 0 < cell.mud || 0 < cell.coins)
            {
                int diamonds = cell.coins;
                if (!string.IsNullOrEmpty(cell.oldMud))
                {
                    // DOUBLE_DIAMONDS is tested first because that text also contains DIAMONDS.
                    // For example, coins 1 with oldMud holding DOUBLE_DIAMONDS gives 3 diamonds.
                    diamonds += cell.oldMud.IndexOf("DOUBLE_DIAMONDS") != -1 ? 2 : cell.oldMud.IndexOf("DIAMONDS") != -1 ? 1 : 0;
                }
                Chip ground = ContentAssistant.main.GetItem<Chip>("Ground", position, go => go.GetComponent<Chip>().id = (int)ChipType.Diamond);
                // Mud has at least one layer, even for a cell that only has coins.
                ground.GetComponent<GroundComposite>().Initialize(Mathf.Max(1, cell.mud), diamonds);
                return ground;
            }
            if (0 < cell.lizardColor)
            {
                return ContentAssistant.main.GetItem<Chip>("Lizard", position, go => go.GetComponent<Chip>().id = (int)ChipType.Lizard);
            }
            if (0 < cell.cornColor)
            {
                // cornColor is stored one higher than the colour, so 1 gives colour 0 and 0 means
                // no corn.
                return GetNewFirework(cell.cornColor - 1, position);
            }
            if (cell.blockFull || !string.IsNullOrEmpty(cell.oldBlockFull))
            {
                int level = Mathf.Max(1, cell.boxLevel);
                // The level is written after the chip pass has checked field.blocks. From then on,
                // the random-slot search treats this cell as covered.
                field.blocks[slot.x, slot.y] = level;
                BlockChip box = ContentAssistant.main.GetItem<BlockChip>("BlockChip", position);
                // A colour id in fruit puts a chip inside the box; any other value leaves the box
                // empty.
                box.Initialize(level, SimpleChip.IsColor(cell.fruit) ? GetNewSimpleChip(cell.fruit, position) : null);
                return box;
            }
            if (0 <= cell.lawnmowerDirection)
            {
                Lawnmower lawnmower = ContentAssistant.main.GetItem<Lawnmower>("Lawnmower", position, go => go.GetComponent<Chip>().id = (int)ChipType.Lawnmower);
                lawnmower.Initialize(cell);
                LawnmowerBlock parking = ContentAssistant.main.GetItem<LawnmowerBlock>("LawnmowerBlock", position);
                parking.lawnmower = lawnmower;
                // The parking block goes on the same slot, so the cell ends up with both a block
                // and the lawnmower chip.
                AttachBlock(parking, slot, 1);
                return lawnmower;
            }
            if (0 < cell.riddleBoxSpawnCount || cell.riddleBoxItems != null)
            {
                RiddleBox box = ContentAssistant.main.GetItem<RiddleBox>("RiddleBox", position, go => go.GetComponent<Chip>().id = (int)ChipType.RiddleBox);
                box.Initialize(cell);
                return box;
            }
            if (!string.IsNullOrEmpty(cell.coloredItemTargetColors))
            {
                ColoredItem item = ContentAssistant.main.GetItem<ColoredItem>("ColoredItem", position, go => go.GetComponent<Chip>().id = (int)ChipType.ColoredItem);
                item.Initialize(cell.coloredItemTargetColors);
                return item;
            }
            // The panther target and path are abilities on the slot, not chips, so the code goes
            // on to choose a chip for the cell.
            if (cell.PantherTarget)
            {
                PantherTargetAbility target = ContentAssistant.main.GetItem<PantherTargetAbility>("PantherTargetAbility", position);
                slot.AddAbility(target, true);
            }
            if (0 <= cell.MoveDirection)
            {
                PantherPathAbility path = ContentAssistant.main.GetItem<PantherPathAbility>("PantherPathAbility", position);
                // MoveDirection is cast straight to Side, and any negative value skips this
                // branch.
                path.Initialize((Side)cell.MoveDirection);
                slot.AddAbility(path, true);
            }

            switch ((ChipType)cell.fruit)
            {
                case ChipType.BombR0:
                case ChipType.BombR1:
                case ChipType.BombR2:
                case ChipType.BombR3:
                    // Bomb ids follow BombR0 in order, so the offset is the radius. For example,
                    // BombR2 gives radius 2.
                    return GetNewBomb(cell.fruit - (int)ChipType.BombR0, position);
                case ChipType.Rainbow:
                    // Made as a flying rainbow, so CreateField's SetChip places it like any other
                    // chip.
                    return GetNewRainbow(slot.x, slot.y, position, true, 0);
                case ChipType.ToyBox:
                    ToyBox toyBox = ContentAssistant.main.GetItem<ToyBox>("ToyBox", position, go => go.GetComponent<Chip>().id = cell.fruit);
                    toyBox.Initialize(cell);
                    return toyBox;
                case ChipType.ColorBall:
                    ColorBall colorBall = ContentAssistant.main.GetItem<ColorBall>("ColorBall", position, go => go.GetComponent<Chip>().id = cell.fruit);
                    colorBall.Initialize(cell);
                    return colorBall;
                case ChipType.EasterEgg:
                    EasterEgg egg = ContentAssistant.main.GetItem<EasterEgg>("EasterEgg", position, go => go.GetComponent<Chip>().id = cell.fruit);
                    // A negative colorBallColor becomes colour 0.
                    egg.Initialize(Mathf.Max(0, cell.colorBallColor));
                    return egg;
                case ChipType.DragonRocket:
                    DragonRocket rocket = ContentAssistant.main.GetItem<DragonRocket>("DragonRocket", position);
                    rocket.Initialize(Mathf.Max(0, cell.colorBallColor));
                    return rocket;
                case ChipType.HeartBox:
                    HeartBox heartBox = ContentAssistant.main.GetItem<HeartBox>("HeartBox", position, go => go.GetComponent<Chip>().id = cell.fruit);
                    heartBox.Initialize(cell.hp);
                    return heartBox;
                case ChipType.IceBomb:
                    IceBomb iceBomb = ContentAssistant.main.GetItem<IceBomb>("IceBomb", position, go => go.GetComponent<Chip>().id = cell.fruit);
                    iceBomb.Initialize(cell.hp, cell.IceBombMoveDelay);
                    return iceBomb;
                case ChipType.SwapRocket:
                    return ContentAssistant.main.GetItem<SwapRocket>("SwapRocket", position, go => go.GetComponent<Chip>().id = cell.fruit);
                case ChipType.Panther:
                    return ContentAssistant.main.GetItem<Panther>("Panther", position, go => go.GetComponent<Chip>().id = cell.fruit);
                case ChipType.Snowflake:
                    Snowflake snowflake = ContentAssistant.main.GetItem<Snowflake>("Snowflake", position, go => go.GetComponent<Chip>().id = cell.fruit);
                    snowflake.Initialize(cell);
                    return snowflake;
                case ChipType.SantaHat:
                    SantaHat hat = ContentAssistant.main.GetItem<SantaHat>("SantaHat", position, go => go.GetComponent<Chip>().id = cell.fruit);
                    hat.Initialize(cell);
                    return hat;
                case ChipType.IceMushroomJam:
                    IceMushroom mushroom = ContentAssistant.main.GetItem<IceMushroom>("IceMushroom", position, go => go.GetComponent<Chip>().id = cell.fruit);
                    mushroom.Initialize(cell);
                    return mushroom;
                case ChipType.Nut:
                case ChipType.JamSource:
                    // These ids go through GetNewChip, which picks the acorn or juice item and
                    // reports the id to ChipSet.
                    return GetNewChip(cell.fruit, position);
            }

            // A colour id gives that exact colour. Any other value, -1 included, gets a random
            // colour that makes no line.
            if (SimpleChip.IsColor(cell.fruit))
            {
                return GetNewSimpleChip(cell.fruit, position);
            }
            return GetNewSimpleChip(GetColorWithoutMatch(slot), position);
        }

        void AddChipAbilities(Chip chip, CellData cell)
        {
            if (0 < cell.ice)
            {
                IceAbility ice = ContentAssistant.main.GetItem<IceAbility>("IceAbility", chip.transform.position);
                ice.SetPower(cell.ice);
                chip.AddAbility(ice, true);
            }
            if (0 < cell.locks)
            {
                LockAbility locker = ContentAssistant.main.GetItem<LockAbility>("LockAbility", chip.transform.position);
                locker.Initialize(cell.locks);
                chip.AddAbility(locker, true);
            }
        }

        void CreatePumpkin(Slot anchor, CellData cell)
        {
            Pumpkin pumpkin = ContentAssistant.main.GetItem<Pumpkin>("Pumpkin", anchor.transform.position);
            // Sizes below 1 are raised to 1, so a pumpkin always covers at least its anchor cell.
            int width = Mathf.Max(1, cell.width);
            int pumpkinHeight = Mathf.Max(1, cell.height);
            for (int x = width - 1; 0 <= x; x--)
            {
                for (int y = pumpkinHeight - 1; 0 <= y; y--)
                {
                    // The anchor is the top-left cell, and the pumpkin spans down and to the
                    // right. For example, a 2-by-2 pumpkin at (3, 5) covers (3, 5), (4, 5), (3, 4)
                    // and (4, 4).
                    Slot slot = GetSlot(anchor.x + x, anchor.y - y);
                    // Missing cells and empty cells inside the area are skipped.
                    Chip chip = slot ? slot.GetChip() : null;
                    if (chip)
                    {
                        chip.AddAbility(pumpkin, true);
                    }
                }
            }
            // Initialize and SetPosition run after every covered chip holds the pumpkin.
            pumpkin.Initialize(cell);
            pumpkin.SetPosition();
        }

        /// <summary>
        /// A random colour of the chip set that makes no line of three with the chips already to
        /// the left and below.
        /// </summary>
        int GetColorWithoutMatch(Slot slot)
        {
            // Only the left and lower neighbours are checked, because chips are made column by
            // column from the bottom. When a cell is reached, the cells to its right and above
            // have no chip yet.
            List<int> banned = new List<int>();
            int left = SameColorRun(slot, -1, 0);
            if (left != -1)
            {
                banned.Add(left);
            }
            int down = SameColorRun(slot, 0, -1);
            if (down != -1)
            {
                banned.Add(down);
            }

            // Up to 20 draws try to avoid the banned colours. After 20 misses, a colour is drawn
            // with no check.
            for (int attempt = 0; attempt < 20; attempt++)
            {
                int color = ChipSet.GetRandomSimpleChipId();
                if (!banned.Contains(color))
                {
                    return color;
                }
            }
            return ChipSet.GetRandomSimpleChipId();
        }

        int SameColorRun(Slot slot, int dx, int dy)
        {
            Slot first = GetSlot(slot.x + dx, slot.y + dy);
            Slot second = GetSlot(slot.x + 2 * dx, slot.y + 2 * dy);
            Chip a = first ? first.GetChip() : null;
            Chip b = second ? second.GetChip() : null;
            // Returns -1 unless both cells hold chips with the same id. For example, chips with id
            // 2 at (x-1, y) and (x-2, y) ban id 2.
            return a && b && a.id == b.id ? a.id : -1;
        }
    }
}
