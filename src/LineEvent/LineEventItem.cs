/*
 * Tracks a line event through a single CurrentLevel counter. LineEventItem loads and saves that
 * counter through the event data's progress field. LineEventPart compares CurrentLevel with the
 * levels of its reward child packs to decide availability and which pack to grant.
 * LineMatch3TaskLogic sends match3 rewards and advances CurrentLevel by one only while it is below
 * the highest pack level of the active part.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Products;

namespace LineEvent
{
    [CreateAssetMenu(menuName = "SpecialEvent/LineEventItem")]
    public class LineEventItem : SpecialEventItem
    {
		public int CurrentLevel { get; set; }
		public override void Load(EventData.SEvent sEventData)
		{
			base.Load(sEventData);
			// Progress is stored as the plain level counter, and Save writes it back to the same
			// field.
			CurrentLevel = sEventData.progress;
		}

		public override void Save(EventData.SEvent sEventData)
		{
			base.Save(sEventData);
			sEventData.progress = CurrentLevel;
		}

		public LineEventPart GetActivePart()
        {
            var part = GetPart<LineEventPart>(x => x.IsActive);
            return part;
        }

		public override UIEventNotification GetNotificationElementPrefab()
		{
			// An empty notification object name or popup name suppresses that element, so the
			// event can be set up without it.
			if(string.IsNullOrEmpty(notificationObject.name))
				return null;
			
			return base.GetNotificationElementPrefab();
		}

		public override void ShowPopup()
		{
			if(string.IsNullOrEmpty(popupName))
				return;

			base.ShowPopup();
		}

		public override void ShowNotificationItem()
		{
			if(string.IsNullOrEmpty(notificationObject.name))
				return;
			
			base.ShowNotificationItem();
		}
	}

	[Assets.Scripts.Cutscene.NodeGroup("Line")]
	public class LineEventPart : EventPart
	{
		protected LineEventItem m_LineEventItem;
		[SerializeField] protected NestedProductsPackWithLevel reward;
		[SerializeField] protected List<SLineData> match3Data = new List<SLineData>();
        [SerializeField] protected List<AssetBundleUIChestObject> uiChests = new List<AssetBundleUIChestObject>();
		public NestedProductsPackWithLevel Reward => reward;
		public List<UIChest> UIChests
		{
			get
			{
				var list = new List<UIChest>();
				for(int i = 0; i < uiChests.Count; i++)
				{
					var chestObject = uiChests[i];
					var chest = chestObject != null ? chestObject.GetSource() : null;
					list.Add(chest);
				}
				return list;
			}
		}

		/// <summary>
		/// Example: with child packs at levels 1, 3 and 5, the part stays available up to
		/// CurrentLevel 5 and counts as max level only at exactly 5.
		/// </summary>
		public override bool IsAvailable => ((LineEventItem)EventItem).CurrentLevel <= reward.ChildPacks.Max(x => x.Level);
		public bool IsMaxLevel() => ((LineEventItem)EventItem).CurrentLevel == reward.ChildPacks.Max(x => x.Level);
		/// <summary>
		/// True when any match3Data entry has the same type and key as the level the match3 engine
		/// currently has loaded.
		/// </summary>
		public bool IsActive => match3Data.FindIndex(x => x.type == Match3Engine.LevelLoadController.Match3Type && x.key == Match3Engine.LevelLoadController.LevelKey) != -1;

		public override void OnInit()
		{
			m_LineEventItem = EventItem as LineEventItem;
		}

		public List<Product> GetReward() 
		{
			// Only a pack whose Level equals CurrentLevel exactly matches; a CurrentLevel between
			// pack levels, such as 2 with packs at 1 and 3, matches none.
			var products = reward.ChildPacks.Find(x => x.Level == m_LineEventItem.CurrentLevel);
			return products.Products;
		}

		public bool IsOnKeyLevel(out int index) 
		{
			index = reward.ChildPacks.FindIndex(x => x.Level == m_LineEventItem.CurrentLevel);
			return index != -1;
		}

		public void UseReward() 
		{	
			var products = GetReward();
			for(int i = 0; i < products.Count; i++)
			{
				var product = products[i];
				product.Use();
				product.Track(8);
			}

			if(IsMaxLevel())
			{
				m_LineEventItem.CurrentLevel += 1;
			}
		}
	}

	[Assets.Scripts.Cutscene.NodeGroup("Line")]
    public class LineMatch3TaskLogic : Match3TaskLogicEventPart 
	{
		protected LineEventItem m_LineEventItem;

		public override void OnInit()
		{
			m_LineEventItem = EventItem as LineEventItem;
		}

		public override void SendRewardsBeforeConvert(List<Match3Level.LevelReward> rewards) 
		{
			var part = m_LineEventItem.GetActivePart();
			if(part)
			{
				if(part.Reward.ChildPacks.Max(x => x.Level) > m_LineEventItem.CurrentLevel)
				{
					base.SendRewardsBeforeConvert(rewards);
                	m_LineEventItem.CurrentLevel += 1;
				}
			}
		}
	}
}
