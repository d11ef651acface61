/*
 * Runs a collection-goal level. Initialize builds the task list from the field data in this order:
 * collectible items, jam, goals 3 to 1, diamonds counted from cells, and tasks from hidden-element
 * and lizard mini logics. Main tasks then get a HUD slot, and the rainbow settings are stored.
 * Only main tasks are wired to OnTaskUpdate and OnTaskComplete, which refresh the HUD and start
 * the finish routine once every required task and mini logic is complete. Collected items go to
 * the first unfinished task with a matching target. Rainbow placement prefers slots next to a chip
 * whose id is any task's target.
 */
using System.Collections.Generic;
using System.Linq;


using UnityEngine;
using UnityEngine.Events;

namespace Match3Engine
{
    /// <summary>
    /// Logic for collect level 
    /// </summary>
    public class CollectLevelLogic : LevelLogic
    {
        /// <summary>
        /// Created in Awake, so Initialize and AddTask depend on Awake having run.
        /// </summary>
        public List<CollectingTask> TaskList { get; private set; }

        public RainbowTarget RainbowTarget { get; private set; }

        /// <summary>
        /// Always true here; the base flags do not affect it.
        /// </summary>
        public override bool IsPlaying { get { return true; } }

        public override bool IsComplete
        {
            get
            {
                // Only tasks flagged IsNeedToComplete must have CompleteProcces set; other tasks
                // are ignored, and the mini logics are checked last.
                for (int i = 0; i < TaskList.Count; i++)
                {
                    if (TaskList[i].IsNeedToComplete)
                    {
                        if (!TaskList[i].CompleteProcces)
                            return false;
                    }
                }
                return IsAllMiniLogicsComplete();
            }
        }

        void Awake()
        {
            TaskList = new List<CollectingTask>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Walking backwards keeps indices valid as entries are removed; each task is disposed
            // before it is removed.
            for (int i = TaskList.Count - 1; 0 <= i; i--)
            {
                TaskList[i].Dispose();
                TaskList.RemoveAt(i);
            }
        }

        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);
            foreach (Match3Level.CollectibleItem item in fd.collectibleItems)
            {
                if (item.collectible)
                    AddTask(new PanelCollectingTask(item.id, item.total));
                // A CollectibleMiniLogic component is added for every item, whether or not it also
                // gets a task.
                CollectibleMiniLogic miniLogic = gameObject.AddComponent<CollectibleMiniLogic>();
                miniLogic.Initialize(item , fd);
                miniLogics.Add(miniLogic);
            }

            // A jam counts as present only when at least one of max, chance or total is non-zero.
            if (fd.jam != null && (fd.jam.max != 0 || fd.jam.chance != 0 || fd.jam.total != 0))
            {
                // Jam id 7 is tracked under target id 8, and ICE under its own id; any other jam
                // id adds no task.
                if (fd.jam.jamId == 7)
                {
                    AddTask(new PanelCollectingTask(8, fd.jam.total));
                }
                else if (fd.jam.jamId == (int)FieldAssistant.ElementsIds.ICE)
                {
                    AddTask(new PanelCollectingTask((int)FieldAssistant.ElementsIds.ICE, fd.jam.total));
                }
            }

            // Goals are added 3, 2, 1, and that order carries through to the HUD slots and to the
            // order in which Analyzer tries targets.
            if (fd.goal3 != null && 0 < fd.goal3.count)
                AddTask(new PanelCollectingTask(fd.goal3.colorId, fd.goal3.count));
            if (fd.goal2 != null && 0 < fd.goal2.count)
                AddTask(new PanelCollectingTask(fd.goal2.colorId, fd.goal2.count));
            if (fd.goal1 != null && 0 < fd.goal1.count)
                AddTask(new PanelCollectingTask(fd.goal1.colorId, fd.goal1.count));

            int needDiamounds = 0;
            foreach(Match3Level.LineData line in fd.lines)
                foreach(Match3Level.CellData cell in line.cells)
                    if (!string.IsNullOrEmpty(cell.oldMud) || (cell.coins > 0))
                    {
                        // DOUBLE_DIAMONDS is tested first because it also contains DIAMONDS. A
                        // cell marked DOUBLE_DIAMONDS with 3 coins adds 2 + 3 = 5.
                        if (cell.oldMud != null && cell.oldMud.IndexOf("DOUBLE_DIAMONDS") != -1)
                        {
                            needDiamounds += 2;
                        }
                        else if (cell.oldMud != null && cell.oldMud.IndexOf("DIAMONDS") != -1)
                        {
                            needDiamounds++;
                        }
                        
                        if (cell.coins > 0)
                        {
                            needDiamounds += cell.coins;
                        }
                    }
                
            if (0 < needDiamounds)
                AddTask(new PanelCollectingTask((int)FieldAssistant.ElementsIds.DIAMOND, needDiamounds)); //id 12 diamond
            
            if (0 < miniLogics.Count) {
                foreach(LevelMiniLogic mini in miniLogics)
                    if (mini is Match3Engine.HiddenElemMiniLogic)
                    {
                        AddTask(new PhotopartPanelCollectingTask((int)FieldAssistant.ElementsIds.PHOTO, (mini as Match3Engine.HiddenElemMiniLogic).NeedCollectCount));
                    }else if (mini is Match3Engine.LizardMiniLogic)
                        AddTask(new PanelCollectingTask((int)FieldAssistant.ElementsIds.LIZARD, (mini as Match3Engine.LizardMiniLogic).NeedCollectCount));
            }

            // Runs after all tasks exist; only main tasks get a HUD slot, in list order.
            for (int i = 0; i < TaskList.Count; i++)
                if (TaskList[i].Main)
                    HUDController.AddSlotToCollectPanel(TaskList[i].TargetId, TaskList[i].Need);
            this.RainbowTarget = new RainbowTarget() {
                rainbowProbability = fd.rainbowProbability.probability,
                sides = fd.rainbowProbability.sides
            };
        }

        public void AddTask(CollectingTask task)
        {
            // Only main tasks are subscribed, and RemoveTask mirrors this by unsubscribing only
            // main tasks.
            if (task.Main)
            {
                task.OnUpdate += OnTaskUpdate;
                task.OnComplete += OnTaskComplete;
            }
            TaskList.Add(task);
        }

        public void RemoveTask(CollectingTask task)
        {
            if (task.Main)
            {
                task.OnUpdate -= OnTaskUpdate;
                task.OnComplete -= OnTaskComplete;
            }
            TaskList.Remove(task);
        }

        public CollectingTask GetTask(int target)
        {
            CollectingTask result = null;
            // Returns the first task with the target, or null when none has it.
            for (int i = 0; result == null && i < TaskList.Count; i++)
            {
                if (TaskList[i].TargetId == target)
                {
                    result = TaskList[i];
                }
            }
            return result;
        }

        public List<CollectingTask> GetMainTaskList()
        {
            List<CollectingTask> result = new List<CollectingTask>();
            for (int i = 0; i < TaskList.Count; i++)
                if (TaskList[i].Main)
                    result.Add(TaskList[i]);
            return result;
        }

        public override bool Collect(CollectItemData data)
        {
            for (int i = 0; i < TaskList.Count; i++)
            {
                // The first task for this id that is not yet complete takes the item. With two
                // tasks for the same id, the second receives items once the first is complete. The
                // method returns true at once, while the collection coroutine keeps running on
                // this component.
                if (TaskList[i].TargetId == data.id && !TaskList[i].Complete)
                {
                    StartCoroutine(TaskList[i].CollectAction(data));
                    return true;
                }
            }
            return false;
        }

        public override bool CollectionItem(int id)
        {
            bool result = false;
            // Only main tasks count; a non-main task for the id does not make this true.
            for (int i = 0; i < TaskList.Count; i++)
                result = result || (TaskList[i].Main && (TaskList[i].TargetId == id));
            return result;
        }

        public override bool CanReplaceItem(int id)
        {
            bool result = true;
            // Any single task can veto replacing a chip with this id.
            for (int i = 0; i < TaskList.Count; i++)
                if (!TaskList[i].CanReplace(id))
                    return false;
            return result;
        }

        public void UpdateCollectingDataInHUD()
        {
            for (int i = 0; i < TaskList.Count; i++)
                HUDController.SetCollectPanelSlotData(TaskList[i].TargetId, TaskList[i].Collected, TaskList[i].Need);
        }

        void OnTaskUpdate(CollectingTask task)
        {
            HUDController.SetCollectPanelSlotData(task.TargetId, task.Collected, task.Need);
        }

        void OnTaskComplete(CollectingTask task)
        {
            // Unsubscribing stops further HUD updates from a finished task.
            if (task.Main)
            {
                task.OnUpdate -= OnTaskUpdate;
                task.OnComplete -= OnTaskComplete;
            }

            // The IsFinished check stops a second finish routine from starting when several tasks
            // complete.
            if (IsComplete && !IsFinished)
                StartCoroutine(FinishLevelRoutine());
        }

        protected override Slot GetRandomSlotToReplaceChipByRainbow()
        {
            // Range gives 0 to 99, and the test is inclusive. A probability of 30 accepts 31 of
            // the 100 values, 0 still accepts one value, and 99 or more always passes.
            int p = UnityEngine.Random.Range(0, 100);

            if (p <= this.RainbowTarget.rainbowProbability)
            {
                // Candidate slots must pass IsTarget, must not hold a chip that is a Bonus or has
                // the Lizard chip type, and must not be locked by SessionAssistant.
                Slot result = FieldAssistant.main.GetRandomSlotToReplaceChip(
                        false,
                        (s) => this.IsTarget(s) && (s.GetChip() == null || s.GetChip() && s.GetChip().bonus != Chip.BonusType.Bonus && s.GetChip().chipType != "Lizard"),
                        true,
                        true,
                        (s) => !SessionAssistant.IsSlotLocked(s));
                // If no candidate matches, the base class picks the slot.
                if (!result)
                    result = base.GetRandomSlotToReplaceChipByRainbow();
                return result;

            }
            else
            {
                return base.GetRandomSlotToReplaceChipByRainbow();
            }
        }
        
        private bool IsTarget(Slot slot)
        {
            if (!slot)
                return false;

            Chip chip = slot.GetChip();
            if (!chip)
                return false;

            // With no sides configured, no slot is a target.
            if (this.RainbowTarget.sides == null)
                return false;

            bool result = false;
            for (int i = 0; i < this.RainbowTarget.sides.Length; i++)
            {
                Side side = this.RainbowTarget.sides[i];
                // The slot indexer gives the neighbour on that side, and a missing neighbour is
                // skipped. The slot counts when any listed side holds a task target.
                Chip c = !slot[side] ? null :slot[side].GetChip();
                result = result || (c && this.CheckId(c));
            }

            return result;
        }

        private bool CheckId(Chip chip)
        {
            bool result = false;
            // Matches against every task's target, main or not.
            for (int i = 0; i < this.TaskList.Count; i++)
                result = result || (chip.id == this.TaskList[i].TargetId);
            return result;
        }
    }
}
