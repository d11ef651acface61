using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using Core.InputModule.Handlers;
using Match3Engine.Core.EventSystem;
using Match3Engine.Extension;
using Match3Engine.FUE;
using Match3Engine.ObjectPool;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Match3Engine
{
    /// <summary>
    /// Runs a level's session. Every frame while playing it lets chips fall and new chips appear,
    /// finds the lines of three or more, clears them (a line of four leaves a bomb, a cross a
    /// bigger bomb, a line of five a rainbow), and shuffles the board when no move is left. The
    /// counters tell what is going on: matching (chips being cleared), animate (animations that
    /// stop gravity), processing (effects the level must wait for before it ends) and gravity
    /// (chips on their way to a slot).
    /// </summary>
    public class SessionAssistant : MonoBehaviour
    {
        public class Solution
        {
            public readonly List<Chip> chips = new List<Chip>();
            public int id;
            public int h;
            public int v;

            public bool Cross
            {
                get { return 3 <= h && 3 <= v; }
            }
        }

        const float HintDelay = 5f;

        /// <summary>
        /// The level tutorials: one node asset each, with a step for each level it teaches on.
        /// </summary>
        const string TutorialsPath = "match3/FUE";

        public static SessionAssistant main;
        public static LevelLogic logic;

        public static event Action OnSessionStart;
        public static event Action<int, int> OnMovesCountWasChanged;

        public int matching;
        public int animate;
        public int processing;
        public int gravity;
        public bool swapping;
        public bool showHint = true;

        PoolManager _pool;
        bool _playing;
        bool _paused;
        bool _started;
        bool _gravityChanged;
        float _idleTime;
        int _solutionsFrame = -1;
        List<Solution> _solutions = new List<Solution>();
        readonly List<Chip> _lastSwap = new List<Chip>();
        readonly List<IMatch3TaskLogic> _taskLogics = new List<IMatch3TaskLogic>();

        public static bool IsPlaying
        {
            get { return main && main._playing; }
        }

        public static int MovesCount
        {
            get { return logic ? logic.MovesCount : 0; }
            set
            {
                if (!logic)
                {
                    return;
                }
                int prev = logic.MovesCount;
                logic.MovesCount = value;
                if (OnMovesCountWasChanged != null)
                {
                    OnMovesCountWasChanged(prev, value);
                }
            }
        }

        public static int EventCount
        {
            get { return logic ? logic.EventCount : 0; }
            set
            {
                if (logic)
                {
                    logic.EventCount = value;
                }
            }
        }

        public PoolManager Pool
        {
            get
            {
                if (!_pool)
                {
                    _pool = GetComponent<PoolManager>();
                }
                if (!_pool)
                {
                    _pool = gameObject.AddComponent<PoolManager>();
                }
                return _pool;
            }
        }

        void Awake()
        {
            main = this;
        }

        /// <summary>
        /// The level's scene is going: nothing of it may stay subscribed to the session's events.
        /// </summary>
        void OnDestroy()
        {
            EndSession();
            ReleaseTaskLogics();
            if (main == this)
            {
                main = null;
                logic = null;
                OnSessionStart = null;
                OnMovesCountWasChanged = null;
            }
        }

        /// <summary>
        /// Starts the level on the field just built: makes its level logic, registers the task
        /// logics (the session's own first, by priority, then those of running events) and starts
        /// the board.
        /// </summary>
        public void StartSession()
        {
            EndSession();
            ReleaseTaskLogics();

            matching = 0;
            animate = 0;
            processing = 0;
            gravity = 0;
            swapping = false;
            showHint = true;
            _paused = false;
            _idleTime = 0f;
            _lastSwap.Clear();

            if (logic)
            {
                Destroy(logic);
            }
            logic = gameObject.AddComponent<CollectLevelLogic>();
            _playing = true;
            _started = true;
            logic.Initialize(LevelLoadController.currFieldData);

            RegisterTaskLogics();

            if (OnSessionStart != null)
            {
                OnSessionStart();
            }

            if (LevelLoadController.currLevelBalance != null)
            {
                Match3AnalyiticsController analytics = MonoSingleton<Match3AnalyiticsController>.Instance;
                OnMovesCountWasChanged += analytics.MovesChanged;
                analytics.StartMatch3();

                Analyzing.Analyzer analyzer = logic.GetMatch3MiniLogic<Analyzing.Analyzer>();
                if (analyzer)
                {
                    analyzer.StartLevel();
                }
                StartTutorial();
            }

            StartCoroutine(IterationRoutine());
            StartCoroutine(SelectedBoostersRoutine());
        }

        /// <summary>
        /// Stops the board and tells the task logics. The level logic stays readable until the
        /// next session.
        /// </summary>
        public void EndSession()
        {
            if (!_started)
            {
                return;
            }

            _started = false;
            _playing = false;
            _paused = false;
            StopAllCoroutines();

            if (MonoSingleton<Match3AnalyiticsController>.HasInstance)
            {
                OnMovesCountWasChanged -= MonoSingleton<Match3AnalyiticsController>.Instance.MovesChanged;
            }

            foreach (IMatch3TaskLogic taskLogic in _taskLogics)
            {
                taskLogic.EndSession();
            }
        }

        /// <summary>
        /// The task logics stay registered after the session ends (the level's end windows are
        /// theirs) until the next session or the scene goes.
        /// </summary>
        void ReleaseTaskLogics()
        {
            foreach (IMatch3TaskLogic taskLogic in _taskLogics)
            {
                EventManager.RemoveHandler(taskLogic);
            }
            _taskLogics.Clear();
        }

        /// <summary>
        /// Freezes the board when the moves or the time ran out, the level logic having locked
        /// the input.
        /// </summary>
        public void PauseSession()
        {
            if (!_started)
            {
                return;
            }
            _playing = false;
            _paused = true;
        }

        /// <summary>
        /// Goes on after a pause (moves bought, time added) or after a popup hid the field: the
        /// field is shown again and, after a pause, the limit check restarts and the input comes
        /// back.
        /// </summary>
        public void ContinueSession()
        {
            if (!_started)
            {
                return;
            }

            if (_paused)
            {
                _paused = false;
                _playing = true;
                if (logic && !logic.IsFinished)
                {
                    logic.SoftRestart();
                }
                if (ControlAssistant.main)
                {
                    ControlAssistant.UnlockInput();
                }
            }

            if (MonoSingleton<FieldCamera>.HasInstance && !MonoSingleton<FieldCamera>.Instance.IsFieldShown)
            {
                MonoSingleton<FieldCamera>.Instance.ShowField();
            }
        }

        /// <summary>
        /// Chips may fall and new ones appear: the session plays and no animation holds the board.
        /// </summary>
        public bool CanIGravity()
        {
            return _playing && animate <= 0 && !swapping;
        }

        /// <summary>
        /// New lines may be cleared: the board is still and nothing is being cleared.
        /// </summary>
        public bool CanIMatch()
        {
            return _playing && animate <= 0 && matching <= 0 && gravity <= 0 && !swapping;
        }

        /// <summary>
        /// Nothing happens on the board: no clearing, animation, falling or line waiting to be
        /// cleared.
        /// </summary>
        public bool CanIWait()
        {
            return matching <= 0 && animate <= 0 && gravity <= 0 && !swapping && !_gravityChanged && GetSolutions().Count == 0;
        }

        /// <summary>
        /// The board is still and no effect the level waits for is under way.
        /// </summary>
        public bool CanIFinish()
        {
            return CanIWait() && processing <= 0;
        }

        /// <summary>
        /// Something keeps the slot out of play: it is missing or locked, holds a block or an
        /// obstacle, or a lock holds its chip. With checkChip, a chip that is moving, being cleared
        /// or swapped also locks it.
        /// </summary>
        public static bool IsSlotLocked(Slot slot, bool checkChip = true)
        {
            if (!slot || slot.locked || slot.LockSwap || slot.GetBlock() || slot.GetObstacle())
            {
                return true;
            }

            Chip chip = slot.GetChip();
            if (chip)
            {
                if (chip.LockSwap)
                {
                    return true;
                }
                if (checkChip && (chip.move || chip.destroing || chip.matching || chip.swapping || chip.swappingAnim))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A swap was made: it costs a move and starts a new event. The two chips are where a
        /// power-up made by the swap appears.
        /// </summary>
        public void OnSwapDone(Chip a, Chip b)
        {
            _lastSwap.Clear();
            _lastSwap.Add(a);
            _lastSwap.Add(b);
            _idleTime = 0f;
            EventCount++;
            MovesCount--;
        }

        /// <summary>
        /// The lines of three or more that may be cleared now; worked out once a frame.
        /// </summary>
        public List<Solution> GetSolutions()
        {
            if (_solutionsFrame != Time.frameCount)
            {
                _solutionsFrame = Time.frameCount;
                _solutions = FindSolutions();
            }
            return _solutions;
        }

        public bool HasSolutionWith(Chip a, Chip b)
        {
            _solutionsFrame = -1;
            foreach (Solution solution in GetSolutions())
            {
                if (solution.chips.Contains(a) || solution.chips.Contains(b))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsMatchable(Chip chip)
        {
            if (!chip || !chip.parentSlot || chip.destroing || chip.move || chip.matching || chip.swappingAnim)
            {
                return false;
            }
            Slot slot = chip.parentSlot.slot;
            return SimpleChip.IsColor(chip.id) && !chip.LockMatch && !slot.LockMatch && chip.transform.position == slot.transform.position;
        }

        IEnumerator IterationRoutine()
        {
            while (true)
            {
                if (_playing)
                {
                    if (CanIGravity())
                    {
                        _gravityChanged = GravityStep();
                    }

                    if (CanIMatch() && !_gravityChanged)
                    {
                        _solutionsFrame = -1;
                        List<Solution> solutions = GetSolutions();
                        if (0 < solutions.Count)
                        {
                            _idleTime = 0f;
                            foreach (Solution solution in solutions)
                            {
                                StartCoroutine(MatchRoutine(solution));
                            }
                            _lastSwap.Clear();
                            _solutionsFrame = -1;
                        }
                        else if (CanIFinish() && logic && !logic.IsFinished)
                        {
                            yield return StartCoroutine(IdleRoutine());
                        }
                    }
                    else
                    {
                        _idleTime = 0f;
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// On a still board: shuffles when no move is left, and after a while without play shows
        /// a possible move.
        /// </summary>
        IEnumerator IdleRoutine()
        {
            List<Chip> move = FindMove();
            if (move == null)
            {
                yield return StartCoroutine(ShuffleRoutine());
                yield break;
            }

            _idleTime += Time.deltaTime;
            if (showHint && HintDelay <= _idleTime && ControlAssistant.main && !ControlAssistant.IsInputLocked)
            {
                _idleTime = 0f;
                foreach (Chip chip in move)
                {
                    if (chip && chip.animations != null)
                    {
                        chip.animations.PlayHintAnimation(chip.animController);
                    }
                }
            }
        }

        /// <summary>
        /// One pass from the bottom row up: each empty cell takes the chip above it, a generator
        /// makes a new one, and a shaded cell takes a chip sliding in from the side. Returns
        /// whether anything moved or appeared.
        /// </summary>
        bool GravityStep()
        {
            FieldAssistant field = FieldAssistant.main;
            if (!field || field.field == null)
            {
                return false;
            }

            bool changed = false;
            bool needReshading = true;
            List<Slot> slots = new List<Slot>(field.allSlots);
            slots.Sort((a, b) => a.y != b.y ? a.y.CompareTo(b.y) : a.x.CompareTo(b.x));

            foreach (Slot slot in slots)
            {
                if (slot.GetChip() || !slot.CanHoldFallingChip())
                {
                    continue;
                }

                if (needReshading)
                {
                    SlotGravity.Reshading();
                    needReshading = false;
                }

                SlotGenerator generator = slot.GetComponent<SlotGenerator>();
                if (generator && generator.Generate())
                {
                    changed = true;
                    continue;
                }

                SlotGravity slotGravity = slot.GetComponent<SlotGravity>();
                Slot source = slotGravity.source;
                if (source && CanFall(source))
                {
                    Fall(source, slot);
                    changed = true;
                    continue;
                }

                if (!slotGravity.shaded && source && (source.GetChip() || source.CanHoldFallingChip()))
                {
                    continue;
                }

                foreach (Slot side in slotGravity.sideSources)
                {
                    if (CanFall(side) && !WillFallStraight(side))
                    {
                        Fall(side, slot);
                        changed = true;
                        break;
                    }
                }
            }

            foreach (Chip chip in field.allChips)
            {
                if (chip && chip.move)
                {
                    return true;
                }
            }
            return changed;
        }

        static bool CanFall(Slot from)
        {
            Chip chip = from.GetChip();
            return chip && from.gravity && !from.LockGravity && !chip.LockGravity && !chip.destroing && !chip.matching
                && !chip.swapping && !chip.swappingAnim;
        }

        static bool WillFallStraight(Slot from)
        {
            Slot down = from.bottomSlot;
            return down && !down.GetChip() && down.CanHoldFallingChip() && down.GetComponent<SlotGravity>().source == from;
        }

        static void Fall(Slot from, Slot to)
        {
            Chip chip = from.GetChip();
            Portal portal = from.GetPortal();
            if (portal && portal.isInput && to.GetPortal())
            {
                chip.transform.position = to.transform.position + Vector3.up * FieldAssistant.SlotOffset;
            }
            to.SetChip(chip);
        }

        /// <summary>
        /// Clears one line: every chip of it is matched, the cells around it feel the match, and
        /// a line of four or more or a cross leaves a power-up where the swap was made or in the
        /// middle of the line.
        /// </summary>
        IEnumerator MatchRoutine(Solution solution)
        {
            matching++;
            EventCount++;

            Chip center = GetCenter(solution);
            Slot centerSlot = center.parentSlot.slot;
            int powerup = GetPowerup(solution);

            List<Slot> matched = new List<Slot>();
            foreach (Chip chip in solution.chips)
            {
                matched.Add(chip.parentSlot.slot);
            }

            List<Slot> near = new List<Slot>();
            foreach (Slot slot in matched)
            {
                foreach (Side side in new[] { Side.Top, Side.Bottom, Side.Left, Side.Right })
                {
                    Slot other = slot[side];
                    if (other && !matched.Contains(other) && !near.Contains(other) && !WallBetween(slot, side))
                    {
                        near.Add(other);
                    }
                }
            }

            if (powerup != -1)
            {
                centerSlot.waitChip = true;
                foreach (Chip chip in solution.chips)
                {
                    chip.collapseToPowerup = true;
                }
            }

            AudioAssistant.Shot("ChipCrush");
            foreach (Slot slot in matched)
            {
                slot.ProcessMatch();
            }
            foreach (Slot slot in near)
            {
                slot.ProcessMatchNear(solution.id);
            }

            if (powerup != -1)
            {
                float time = 0f;
                while (centerSlot && centerSlot.GetChip() && time < 1f)
                {
                    time += Time.deltaTime;
                    yield return null;
                }
                foreach (Chip chip in solution.chips)
                {
                    if (chip)
                    {
                        chip.collapseToPowerup = false;
                    }
                }
                if (centerSlot)
                {
                    centerSlot.waitChip = false;
                    if (!centerSlot.GetChip())
                    {
                        if (powerup == (int)ChipType.Rainbow)
                        {
                            FieldAssistant.main.GetNewRainbow(centerSlot.x, centerSlot.y, centerSlot.transform.position, false, 0);
                        }
                        else
                        {
                            FieldAssistant.main.AddPowerup(centerSlot.x, centerSlot.y, powerup - (int)ChipType.BombR0, 0, 0);
                        }
                    }
                }
            }

            matching--;
        }

        static bool WallBetween(Slot slot, Side side)
        {
            switch (side)
            {
                case Side.Top:
                    return slot.topWall;
                case Side.Bottom:
                    return slot.bottomWall;
                case Side.Left:
                    return slot.leftWall;
                case Side.Right:
                    return slot.rightWall;
                default:
                    return false;
            }
        }

        Chip GetCenter(Solution solution)
        {
            foreach (Chip chip in _lastSwap)
            {
                if (chip && solution.chips.Contains(chip))
                {
                    return chip;
                }
            }

            // A chip on both a row and a column of the match, else the middle of the line.
            foreach (Chip chip in solution.chips)
            {
                Slot slot = chip.parentSlot.slot;
                bool horizontal = solution.chips.Exists(c => c.parentSlot.slot.y == slot.y && c != chip);
                bool vertical = solution.chips.Exists(c => c.parentSlot.slot.x == slot.x && c != chip);
                if (horizontal && vertical)
                {
                    return chip;
                }
            }
            return solution.chips[solution.chips.Count / 2];
        }

        static int GetPowerup(Solution solution)
        {
            if (5 <= solution.h || 5 <= solution.v)
            {
                return (int)ChipType.Rainbow;
            }
            if (solution.Cross)
            {
                return (int)ChipType.BombR1;
            }
            if (4 <= solution.h || 4 <= solution.v)
            {
                return (int)ChipType.BombR0;
            }
            return -1;
        }

        /// <summary>
        /// Lines of three or more matchable chips of one colour along a row or a column, with no
        /// wall between; lines that share a chip form one solution.
        /// </summary>
        List<Solution> FindSolutions()
        {
            List<Solution> result = new List<Solution>();
            FieldAssistant field = FieldAssistant.main;
            if (!field || field.field == null)
            {
                return result;
            }

            int width = field.field.width;
            int height = field.field.height;
            Chip[,] grid = new Chip[width, height];
            foreach (Slot slot in field.allSlots)
            {
                Chip chip = slot.GetChip();
                if (IsMatchable(chip))
                {
                    grid[slot.x, slot.y] = chip;
                }
            }

            Dictionary<Chip, Solution> owner = new Dictionary<Chip, Solution>();
            for (int y = 0; y < height; y++)
            {
                CollectLines(grid, width, (i, p) => (i, p), y, true, owner, result);
            }
            for (int x = 0; x < width; x++)
            {
                CollectLines(grid, height, (i, p) => (p, i), x, false, owner, result);
            }
            return result;
        }

        void CollectLines(Chip[,] grid, int length, Func<int, int, (int x, int y)> cell, int line, bool horizontal, Dictionary<Chip, Solution> owner, List<Solution> result)
        {
            int start = 0;
            while (start < length)
            {
                (int x, int y) first = cell(start, line);
                Chip chip = grid[first.x, first.y];
                int end = start + 1;
                while (chip && end < length)
                {
                    (int x, int y) next = cell(end, line);
                    (int x, int y) prev = cell(end - 1, line);
                    Chip other = grid[next.x, next.y];
                    Slot prevSlot = FieldAssistant.main.GetSlot(prev.x, prev.y);
                    bool wall = horizontal ? prevSlot.rightWall : prevSlot.topWall;
                    if (!other || other.id != chip.id || wall)
                    {
                        break;
                    }
                    end++;
                }

                int count = end - start;
                if (chip && 3 <= count)
                {
                    List<Chip> lineChips = new List<Chip>();
                    for (int i = start; i < end; i++)
                    {
                        (int x, int y) c = cell(i, line);
                        lineChips.Add(grid[c.x, c.y]);
                    }
                    AddLine(lineChips, count, horizontal, owner, result);
                }
                start = end;
            }
        }

        static void AddLine(List<Chip> lineChips, int count, bool horizontal, Dictionary<Chip, Solution> owner, List<Solution> result)
        {
            Solution solution = null;
            foreach (Chip chip in lineChips)
            {
                Solution existing;
                if (owner.TryGetValue(chip, out existing))
                {
                    if (solution == null)
                    {
                        solution = existing;
                    }
                    else if (existing != solution)
                    {
                        foreach (Chip moved in existing.chips)
                        {
                            solution.chips.Add(moved);
                            owner[moved] = solution;
                        }
                        solution.h = Mathf.Max(solution.h, existing.h);
                        solution.v = Mathf.Max(solution.v, existing.v);
                        result.Remove(existing);
                    }
                }
            }

            if (solution == null)
            {
                solution = new Solution { id = lineChips[0].id };
                result.Add(solution);
            }

            foreach (Chip chip in lineChips)
            {
                if (!owner.ContainsKey(chip) || owner[chip] != solution)
                {
                    owner[chip] = solution;
                    if (!solution.chips.Contains(chip))
                    {
                        solution.chips.Add(chip);
                    }
                }
            }

            if (horizontal)
            {
                solution.h = Mathf.Max(solution.h, count);
            }
            else
            {
                solution.v = Mathf.Max(solution.v, count);
            }
        }

        /// <summary>
        /// A move the player can make, as the chips to show for it: a power-up that can be set
        /// off, or two neighbours whose swap makes a line. Null when there is none.
        /// </summary>
        public List<Chip> FindMove()
        {
            FieldAssistant field = FieldAssistant.main;
            if (!field || field.field == null)
            {
                return null;
            }

            foreach (Slot slot in field.allSlots)
            {
                Chip chip = slot.GetChip();
                if (!chip || !slot.SwapUnlocked() || !chip.SwapUnlocked())
                {
                    continue;
                }
                if (chip is Bomb || chip is SwapRocket)
                {
                    return new List<Chip> { chip };
                }
                foreach (Side side in new[] { Side.Right, Side.Top })
                {
                    Slot other = slot[side];
                    if (!other || WallBetween(slot, side))
                    {
                        continue;
                    }
                    Chip otherChip = other.GetChip();
                    if (!otherChip || !other.SwapUnlocked() || !otherChip.SwapUnlocked())
                    {
                        continue;
                    }
                    if (chip.GetComponent<Rainbow>() || otherChip.GetComponent<Rainbow>())
                    {
                        return new List<Chip> { chip, otherChip };
                    }
                    if (MakesLine(other, chip.id, slot) || MakesLine(slot, otherChip.id, other))
                    {
                        return new List<Chip> { chip, otherChip };
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Whether a chip of colour id standing at target (having left from) would be in a line of
        /// three.
        /// </summary>
        static bool MakesLine(Slot target, int id, Slot from)
        {
            if (!SimpleChip.IsColor(id))
            {
                return false;
            }
            return 3 <= 1 + Run(target, Side.Left, id, from) + Run(target, Side.Right, id, from)
                || 3 <= 1 + Run(target, Side.Bottom, id, from) + Run(target, Side.Top, id, from);
        }

        static int Run(Slot start, Side side, int id, Slot skip)
        {
            int count = 0;
            Slot slot = start;
            while (!WallBetween(slot, side))
            {
                slot = slot[side];
                if (!slot || slot == skip)
                {
                    break;
                }
                Chip chip = slot.GetChip();
                if (!chip || chip.id != id || chip.LockMatch || slot.LockMatch)
                {
                    break;
                }
                count++;
            }
            return count;
        }

        /// <summary>
        /// Moves the plain chips to other plain chips' cells so that no line is made and a move
        /// exists; chips fly to their new cells.
        /// </summary>
        IEnumerator ShuffleRoutine()
        {
            List<Slot> slots = FieldAssistant.main.allSlots.FindAll(s =>
            {
                Chip chip = s.GetChip();
                return chip && chip.GetComponent<SimpleChip>() && chip.EmptyAbilityList && s.EmptyAbilityList && !IsSlotLocked(s);
            });
            if (slots.Count < 3)
            {
                yield break;
            }

            animate++;
            AudioAssistant.Shot("Shuffle");

            List<Chip> chips = slots.ConvertAll(s => s.GetChip());
            List<Chip> best = null;
            for (int attempt = 0; attempt < 100; attempt++)
            {
                List<Chip> order = new List<Chip>(chips);
                for (int i = order.Count - 1; 0 < i; i--)
                {
                    int j = Random.Range(0, i + 1);
                    Chip tmp = order[i];
                    order[i] = order[j];
                    order[j] = tmp;
                }
                for (int i = 0; i < slots.Count; i++)
                {
                    slots[i].SlotForChip.chip = order[i];
                    order[i].parentSlot = slots[i].SlotForChip;
                }

                bool lines = false;
                foreach (Slot slot in slots)
                {
                    if (MakesLine(slot, slot.GetChip().id, null))
                    {
                        lines = true;
                        break;
                    }
                }
                if (!lines)
                {
                    best = order;
                    if (FindMove() != null)
                    {
                        break;
                    }
                }
            }

            List<Chip> final = best ?? chips;
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].SlotForChip.chip = final[i];
                final[i].parentSlot = slots[i].SlotForChip;
            }

            yield return new WaitForSeconds(0.1f);
            animate--;
        }

        /// <summary>
        /// Runs the tutorial that has a step for this level on the scene's tutorial controller (one
        /// already done only when it repeats).
        /// </summary>
        void StartTutorial()
        {
            FUEController controller = FindObjectOfType<FUEController>();
            if (!controller)
            {
                return;
            }
            Match3Type type = LevelLoadController.Match3Type;
            string key = LevelLoadController.LevelKey;
            foreach (TextAsset asset in Resources.LoadAll<TextAsset>(TutorialsPath))
            {
                FUEItem item = NodeAssetReader.Read(asset) as FUEItem;
                if (item != null && item.steps.Exists(x => x.condition.IsEqual(type, key, LevelLoadController.CurrentLevel)))
                {
                    controller.StartTutor(item.key, item.GetMechanic(type, key), item.shouldRepeat);
                    if (FUEController.fueInProgress == controller)
                    {
                        MonoSingleton<Match3AnalyiticsController>.Instance.OnTutorialStarted();
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// The boosters chosen for the level before it started drop onto the board: at once when
        /// the board first settles, or, with a booster step, once that many moves are made (they
        /// wait on the HUD's booster panel till then). Each one used costs one of the player's
        /// boosters. A hammer chosen is taken in hand instead, to be used where the player taps.
        /// </summary>
        IEnumerator SelectedBoostersRoutine()
        {
            if (!MonoSingleton<GameController>.HasInstance)
            {
                yield break;
            }

            GameController game = MonoSingleton<GameController>.Instance;
            if (game.IsBoosterSelected(BoosterType.Hammer))
            {
                // A hammer chosen before the level is in hand once the board takes input.
                yield return new WaitUntil(() => !ControlAssistant.IsInputLocked);
                ControlAssistant.main.SetVisitor(HammerBoosterHandlerVisitor.GetInstance());
            }

            List<BoosterType> boosters = new List<BoosterType>();
            foreach (BoosterType type in new[] { BoosterType.TwoBombs, BoosterType.Lightning, BoosterType.DynamiteAndLightning })
            {
                if (game.IsBoosterSelected(type))
                {
                    boosters.Add(type);
                }
            }
            if (boosters.Count == 0)
            {
                yield break;
            }

            int step = LevelLoadController.currLevelBalance != null ? LevelLoadController.currLevelBalance.boosterStep : 0;
            UIBoughtBoosterPanel panel = MonoSingleton<HUDController>.HasInstance ? MonoSingleton<HUDController>.Instance.BoughtBoosterPanel : null;
            if (0 < step)
            {
                if (panel)
                {
                    boosters.ForEach(panel.Add);
                }
                int startMoves = MovesCount;
                yield return new WaitUntil(() => step <= startMoves - MovesCount);
            }

            yield return new WaitUntil(CanIWait);

            foreach (BoosterType type in boosters)
            {
                if (panel)
                {
                    panel.Remove(type);
                }
                game.DeselectBooster(type);
                if (!game.UseBooster(type))
                {
                    continue;
                }

                EventManager.Notify<IBoosterHandler>(x => x.UseBooster(type, 1));
                switch (type)
                {
                    case BoosterType.TwoBombs:
                        FieldAssistant.main.ReplaceRandomChipToPowerup(1);
                        FieldAssistant.main.ReplaceRandomChipToPowerup(1);
                        break;
                    case BoosterType.Lightning:
                        FieldAssistant.main.ReplaceRandomChipToRainbow();
                        break;
                    case BoosterType.DynamiteAndLightning:
                        FieldAssistant.main.ReplaceRandomChipToPowerup(2);
                        FieldAssistant.main.ReplaceRandomChipToRainbow();
                        break;
                }
            }
        }

        void RegisterTaskLogics()
        {
            List<Match3TaskLogic> own = new List<Match3TaskLogic>
            {
                new StandardTaskLogic(),
                new LiveTuneMatch3TaskLogic()
            };
            if (LevelLoadController.currLevelBalance != null && LevelLoadController.currLevelBalance.share)
            {
                own.Add(new ShareTaskLogic(new Share
                {
                    levelKey = LevelLoadController.LevelKey,
                    levelType = LevelLoadController.Match3Type,
                    levelId = LevelLoadController.CurrentLevel
                }));
            }
            own.Sort((a, b) => b.Prior.CompareTo(a.Prior));
            _taskLogics.AddRange(own.ConvertAll(l => (IMatch3TaskLogic)l));

            if (MonoSingleton<GameController>.HasInstance && MonoSingleton<GameController>.Instance.EventController != null)
            {
                _taskLogics.AddRange(MonoSingleton<GameController>.Instance.EventController.GetMatch3TaskLogics());
                // The level's own windows get the events' parts now, so that those hear the level start.
                foreach (string windowId in new[] { "LevelComplete", "QuitMatch3PopUp", "OutOfMoves" })
                {
                    MonoSingleton<GameController>.Instance.EventController.AddUIEventWindows(windowId);
                }
            }

            foreach (IMatch3TaskLogic taskLogic in _taskLogics)
            {
                EventManager.AddHandler(taskLogic);
            }
            foreach (IMatch3TaskLogic taskLogic in _taskLogics)
            {
                taskLogic.StartLevel();
            }
        }
    }
}
