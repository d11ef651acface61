/*
 * Bush block that keeps its slot's gravity off and gives out one berry collection per crush, at
 * most once per event count, until its level runs out.
 */
using UnityEngine;
using Match3Engine.Core;

namespace Match3Engine
{
	public class BerriesBush : Block
	{
		[SerializeField]
		new Animation animation;

		void Awake()
		{
			FieldAssistant.main.CacheItem(this);
		}

		void OnDestroy()
		{
			FieldAssistant.main.RemoveCachedItem(this);
		}

		public override void Initialize()
		{
			slot.gravity = false;
			eventCountBorn = SessionAssistant.EventCount;
		}

		public override void TryCrush()
		{
			if (eventCountBorn == SessionAssistant.EventCount)
			{
				return;
			}

			eventCountBorn = SessionAssistant.EventCount;
			AudioAssistant.Shot("BlockCrush");
			animation.Play("BlockCrush");

			var levelLogic = SessionAssistant.logic;

			var data = new CollectItemData();
			data.id = (int)CollectItemType.BerryFromBush;
			data.prefabName = "BerryFromBushCollectEffect";
			data.item = transform;
			data.bornPos = transform.position;
			data.upScale = 1f;
			levelLogic.Collect(data);

			// The field's block map mirrors the remaining level; at 0 or below, gravity goes back
			// to the slot and the bush is destroyed.
			FieldAssistant.main.field.blocks[slot.x, slot.y] = --level;
			if (level <= 0)
			{
				slot.gravity = true;
				Destroy(gameObject);
			}
		}
	}
}
