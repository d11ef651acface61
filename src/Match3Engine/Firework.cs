/*
 * Drives a firework chip that is destroyed with an effect, collected by the level logic and then
 * fires three rockets at chosen slots. TaskChipsDestroyRoutine first aims at slots tied to
 * unfinished collect tasks. It builds a per-task dictionary of candidate slots (SetTargetList and
 * SetTargets), picks one slot per task, and tops up from the pooled leftovers
 * (SetRocketDestinationList). Any rockets still unassigned go to random slots holding a chip or a
 * block. The matching property keeps the chip's flag and the session's matching counter in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core;

namespace Match3Engine
{
    public class Firework : ChipBehaviour
    {
        public int Id;
        public SpriteRenderer Sr;
        public Sprite[] sprites;

        public Transform RocketStart;

        Chip chip;
        bool _matching = false;
        /// <summary>
        /// The counter changes only when the value actually flips. Because of this, the OnDestroy
        /// reset after the destroy routine has already set false does not decrement twice.
        /// </summary>
        public bool matching
        {
            get
            {
                return _matching;
            }
            set
            {
                if (value == _matching)
                    return;

                _matching = value;
                chip.matching = _matching;
                if (_matching)
                    ++SessionAssistant.main.matching;
                else
                    --SessionAssistant.main.matching;
            }
        }

        /// <summary>
        /// Locks replacement on the companion Chip, marks its type as "Firework", and registers the
        /// firework in the field cache.
        /// </summary>
        void Awake()
        {
            if (!Sr)
                Sr = GetComponentInChildren<SpriteRenderer>();

            chip = GetComponent<Chip>();
            chip.chipType = "Firework";
            chip.LockReplace = true;

            FieldAssistant.main.CacheItem(this);
        }

        void OnDestroy()
        {
            matching = false;
            FieldAssistant.main.RemoveCachedItem(this);
        }

        /// <summary>
        /// The sprite changes only when Id indexes into sprites. Otherwise the current sprite is
        /// kept.
        /// </summary>
        public void Initialize()
        {
            chip.id = Id;

            if (Id < sprites.Length)
                Sr.sprite = sprites[Id];
        }

        public override Chip GetChip()
        {
            return chip;
        }

        /// <summary>
        /// If the chip is locked against destruction, the routine clears the destroying flag and
        /// stops, leaving the firework in place.
        /// </summary>
        private IEnumerator DestroyChipFunction(bool notify)
        {
            if (chip.LockDestroy)
            {
                chip.destroing = false;
                yield break;
            }

            chip.collapseToPowerup = false;

            matching = true;

            Animation anim = GetComponent<Animation>();
            chip.animations.PlayDestroyAnimation(anim);

            ContentAssistant.main.GetItem("BombCorn_Boom",transform.position);
            AudioAssistant.ShotForced(Constants.BombCrushSounds[1], 0.1f);

            // A 0.5 s pause lets the boom effect and animation play before collection and the
            // rocket launch.
            yield return new WaitForSeconds(0.5f);

            // Collect cell
            LevelLogic logic = SessionAssistant.logic;
            CollectItemData data = new CollectItemData();
            data.id = 9;
            data.item = transform;
            data.bornPos = transform.position;
            data.prefabName = "Firework";

            logic.Collect(data);

            yield return StartCoroutine(TaskChipsDestroyRoutine(3));

            // Matching is released before ParentRemove. The GameObject is destroyed only after the
            // destroy animation stops.
            matching = false;
            chip.ParentRemove();
            WaitWhile wait_anim = new WaitWhile(() => anim.isPlaying);
            yield return wait_anim;
            Destroy(gameObject);
        }

        /// <summary>
        /// Only tasks that are not Complete contribute a candidate list.
        /// </summary>
        private void SetTargetList(ref Dictionary<int, List<Slot>> targetList, List<CollectingTask> collecting)
        {
            for (int i = 0; i < collecting.Count; i++)
            {
                if (!collecting[i].Complete)
                    SetTargets(ref targetList, collecting[i].TargetId);
            }
        }

        /// <summary>
        /// Ids that are not listed in the switch add no entry, so the rockets never aim for those
        /// tasks.
        /// </summary>
        private void SetTargets(ref Dictionary<int, List<Slot>> targetsList, int targetId)
        {
            switch ((Constants.ChipType)targetId)
            {
                case Constants.ChipType.PhotoPart:
                    targetsList.Add(targetId, GetPhotoPartSlots());
                    break;
                case Constants.ChipType.Cherry:
                case Constants.ChipType.Apple:
                case Constants.ChipType.Bilberry:
                case Constants.ChipType.Lemon:
                case Constants.ChipType.Grape:
                case Constants.ChipType.Raspberry:
                case Constants.ChipType.Nut:
                    targetsList.Add(targetId, GetColorSlots(targetId));
                    break;
                case Constants.ChipType.Jam:
                    targetsList.Add(targetId, GetJamSlots());
                    break;
            }
        }

        /// <summary>
        /// For each cached Juice, the candidate is the slot below it, taken only if that slot holds
        /// a chip.
        /// </summary>
        private List<Slot> GetJamSlots()
        {
            List<Slot> target = new List<Slot>();
            List<MonoBehaviour> juices = FieldAssistant.main.GetCachedItems(typeof(Juice));
            if (null != juices && 0 < juices.Count)
            {
                for (int i = 0; i < juices.Count; i++)
                {
                    Juice juice = (Juice)juices[i];
                    Slot jamSlot = juice.GetChip().parentSlot.slot.bottomSlot;
                    if (jamSlot.GetChip())
                        target.Add(jamSlot);
                }
            }

            return target;
        }

        /// <summary>
        /// Candidates are the slots of flowerbeds with a matching id, plus every slot whose chip
        /// has that id and is neither a Firework nor "Empty".
        /// </summary>
        private List<Slot> GetColorSlots(int itemId)
        {
            List<Slot> target = new List<Slot>();
            List<MonoBehaviour> fb = FieldAssistant.main.GetCachedItems(typeof(Flowerbed));
            if (null != fb && 0 < fb.Count)
            {
                for (int i = 0; i < fb.Count; i++)
                {
                    Flowerbed flowerbed = (Flowerbed)fb[i];
                    if (flowerbed.id == itemId)
                        target.Add(flowerbed.slot);
                }
            }

            List<Slot> allSlots = FieldAssistant.main.allSlots;
            for (int i = 0; i < allSlots.Count; i++)
            {
                if (allSlots[i].GetChip() && allSlots[i].GetChip().id == itemId
                    &&
                    allSlots[i].GetChip().chipType != "Firework" &&
                    allSlots[i].GetChip().chipType != "Empty")
                    target.Add(allSlots[i]);
            }

            return target;
        }

        /// <summary>
        /// For each cached Gnome, every slot in the inclusive rectangle from startX..endX by
        /// startY..endY is checked. A slot is taken if it has jelly holding a non-Firework chip.
        /// </summary>
        private List<Slot> GetPhotoPartSlots()
        {
            List<Slot> target = new List<Slot>();
            List<MonoBehaviour> pps = FieldAssistant.main.GetCachedItems(typeof(Gnome));
            if (null != pps && 0 < pps.Count)
            {
                for (int i = 0; i < pps.Count; i++)
                {
                    Gnome photoPart = (Gnome)pps[i];
                    for (int x = photoPart.startX; x <= photoPart.endX; x++)
                    {
                        for (int y = photoPart.startY; y <= photoPart.endY; y++)
                        {
                            Jelly jelly = FieldAssistant.main.GetJelly(x, y);
                            if (jelly && jelly.slot && jelly.slot.GetChip() && jelly.slot.GetChip().chipType != "Firework")
                            {
                                target.Add(jelly.slot);
                            }
                        }
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// First pass: one random slot per task that has candidates, removed from its list so it is
        /// not picked twice. Example: two tasks with candidates and rocketAmount 3 give two picks
        /// here, then one from the pooled remainder.
        /// </summary>
        private void SetRocketDestinationList(ref List<Slot> destList, Dictionary<int, List<Slot>> targetList, List<CollectingTask> collecting, int rocketAmount)
        {
            for (int i = 0; i < collecting.Count; i++)
            {
                int targetId = collecting[i].TargetId;
                if (targetList.ContainsKey(targetId))
                {
                    List<Slot> cells = targetList[targetId];
                    if (0 < cells.Count)
                    {
                        int index = UnityEngine.Random.Range(0, cells.Count);
                        destList.Add(cells[index]);
                        cells.RemoveAt(index);
                    }
                }
            }

            if (destList.Count < rocketAmount)
            {
                int length = rocketAmount - destList.Count;
                List<Slot> randArray = GetRandomTable(targetList);
                while (0 < length && 0 < randArray.Count)
                {
                    int index = UnityEngine.Random.Range(0, randArray.Count);
                    destList.Add(randArray[index]);
                    randArray.RemoveAt(index);
                    length--;
                }
            }
        }

        /// <summary>
        /// Flattens every non-empty candidate list into one pool for the top-up picks.
        /// </summary>
        private List<Slot> GetRandomTable(Dictionary<int, List<Slot>> table)
        {
            List<Slot> result = new List<Slot>();
            foreach(KeyValuePair<int, List<Slot>> entry in table)
            {
                if (0 < entry.Value.Count)
                    result.AddRange(entry.Value);
            }
            return result;
        }

        protected IEnumerator TaskChipsDestroyRoutine(int rocketCount)
        {
            List<Slot> rocketDestList = new List<Slot>();
            Dictionary<int, List<Slot>> targetList = new Dictionary<int, List<Slot>>();
            CollectLevelLogic collectLogic = SessionAssistant.logic as CollectLevelLogic;

            if (collectLogic && 0 < collectLogic.TaskList.Count)
            {
                SetTargetList(ref targetList, collectLogic.TaskList);
                SetRocketDestinationList(ref rocketDestList, targetList, collectLogic.TaskList, rocketCount);
            }

            // Any rockets still missing get random slots that hold a chip or block and are not
            // already chosen.
            if (rocketDestList.Count < rocketCount)
            {
                int length = rocketCount - rocketDestList.Count;
                for (int i = 0; i < length; i++)
                {
                    rocketDestList.Add(FieldAssistant.main.GetRandomSlot((Slot x) => (x.GetChip() || x.GetBlock()) && !rocketDestList.Contains(x), (Slot x) => true));
                }
            }

            // Each slot's explosion is scheduled after its own flight time, with the sound 0.1 s
            // earlier. The final wait uses the last rocket's duration, or 0.1 s if no rocket was
            // launched.
            float animDuration = 0.1f;
            foreach (Slot slot in rocketDestList)
            {
                GameObject rocket = ContentAssistant.main.GetItem("Rocket",RocketStart.transform.position);
                animDuration = rocket.GetComponent<FlyAnimation>().FlyTo(slot.transform.position, Vector3.one, 1f);
                InvokeHelper.Invoke(slot.ProcessExplode, Core.Ability.Interact.Explosion.Fire, animDuration);
                AudioAssistant.ShotForced(Constants.BombCrushSounds[0], animDuration - 0.1f);
            }

            yield return new WaitForSeconds(animDuration);
        }
    }
}
