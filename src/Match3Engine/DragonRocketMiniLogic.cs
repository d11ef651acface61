/*
 * Picks a single slot for a dragon rocket to hit. GetTarget() reads the incomplete main tasks from
 * the session's collect-level logic and tries each task's target ID in order until one yields a
 * slot. With no such tasks it asks for a random chip. The component owns the ban list and the
 * target finder, creates them in Awake and releases them in OnDestroy. It keeps _complete true
 * after Awake, Initialize and ResetAll.
 */
using System.Collections.Generic;
using Match3Engine.DragonRocketImpl;
using UnityEngine;

namespace Match3Engine
{
	public class DragonRocketMiniLogic : LevelMiniLogic
	{
		public Utility.Banlist<Slot> TargetBanlist { get; private set; }
		public DragonTargetFinder TargetFinder { get; private set; }

		/// <summary>
		/// This shared buffer receives each finder query and is cleared after each pick.
		/// </summary>
		private List<Slot> _cacheSlotlist;

		private void Awake()
		{
			_complete = true;
			_cacheSlotlist = new List<Slot>();
			TargetBanlist = new Utility.Banlist<Slot>();
			TargetFinder = new DragonTargetFinder();
		}

		private void OnDestroy()
		{
			_cacheSlotlist.Clear();
			TargetBanlist.Clear();
			TargetFinder.Destroy();
		}

		public override void Initialize(Match3Level.FieldData fd)
		{
			base.Initialize(fd);
			_complete = true;
		}

		public override void ResetAll()
		{
			base.ResetAll();
			_complete = true;
		}
		
		/// <summary>
		/// Returns null when every task ID yields nothing. The random-chip fallback is used
		/// directly only when no incomplete main task exists.
		/// </summary>
		public Slot GetTarget()
		{
			Slot target = null;
			List<int> targetIdlist = GetTargetIdlist();
			if (0 < targetIdlist.Count)
			{
				bool findComlete = false;
				for (int id=0; id<targetIdlist.Count && !findComlete; id++)
				{
					target = GetTarget(targetIdlist[id], 1, FieldAssistant.main);
					findComlete = target != null;
				}
			}
			else
			{
				target = GetTarget(-1, 1, FieldAssistant.main);
			}

			return target;
		}
		
		/// <summary>
		/// After the finder fills the buffer, one entry is picked with UnityEngine.Random.Range,
		/// whose integer upper bound is exclusive. The buffer is then cleared so the next call
		/// starts empty.
		/// </summary>
		public Slot GetTarget(int targetID, int count, FieldAssistant field)
		{
			TargetFinder.Get(ref _cacheSlotlist, targetID, count, field);
			Slot target;
			if (0 < _cacheSlotlist.Count)
			{
				int randomIndex = Random.Range(0, _cacheSlotlist.Count);
				target = _cacheSlotlist[randomIndex];
			}
			else
			{
				target = null;
			}
			
			_cacheSlotlist.Clear();
			return target;
		}

		/// <summary>
		/// A new list is built on each call. It stays empty when the session logic is not a
		/// CollectLevelLogic or has no tasks.
		/// </summary>
		private List<int> GetTargetIdlist()
		{
			List<int> targetIds = new List<int>();
			CollectLevelLogic logic = SessionAssistant.logic as CollectLevelLogic;
			if(logic && 0 < logic.TaskList.Count)
			{
				for(int i=0; i<logic.TaskList.Count; i++)
				{
					if (logic.TaskList[i].Main && !logic.TaskList[i].Complete)
					{
						targetIds.Add(logic.TaskList[i].TargetId);
					}
				}
			}

			return targetIds;
		}
	}
}
