/*
 * Collectible chip that disappears the first time it is exploded, matched or matched next to.
 * Awake and OnDestroy register it in the field cache and tell IChipEventHandler listeners that it
 * was created or destroyed. Collect starts CollectRoutine only once, and the routine keeps the
 * session's matching counter raised until the chip's animation has finished and the chip is
 * removed.
 */
using System.Collections;
using UnityEngine;
using Core.InputModule.Handlers;
using Match3Engine.Core.EventSystem;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.Core.Ability;
using Match3Engine.Abilities;
using Match3Engine.ObjectPool;
using Match3Engine.Memento;

namespace Match3Engine
{
	public class Snowflake : Chip
    {
		bool _collected;

		protected override void Awake()
		{
			base.Awake();
			_collected = false;

			FieldAssistant.main.CacheItem(this);
			EventManager.Notify<IChipEventHandler>((n) => { n.OnCreated(this); });
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			FieldAssistant.main.RemoveCachedItem(this);
			EventManager.Notify<IChipEventHandler>((n) => { n.OnDestroyed(this); });
		}

		public void Initialize(Match3Level.CellData data)
		{

		}

		protected override bool DoExplode(Explosion type)
		{
			return this.Collect();
		}
		protected override bool DoMatchNear(int nearId)
		{
			return this.Collect();
		}
		protected override bool DoMatch()
		{
			return this.Collect();
		}

		protected override bool DoClick(IHandlerVisitor visitor)
		{
			visitor.OnClick(this);
			return true;
		}

		bool Collect()
		{
			// Only the first hit returns true; later hits return false while the routine is
			// running.
			if (!_collected)
			{
				_collected = !_collected;
				StartCoroutine(CollectRoutine());

				return true;
			}

			return false;
		}

		IEnumerator CollectRoutine()
		{
			SessionAssistant.main.matching++;

			bool collecting = SessionAssistant.logic.Collect(new CollectItemData()
			{
				id = (int)id,
				item = this.transform,
				bornPos = this.transform.position,
				prefabName = "SnowflakeCollectEffect",
				upScale = 1f,
			});

			// When the level logic accepts the item, only the collect sound plays. Otherwise the
			// snowflake waits for any running animation, then plays its destroy animation, a sound
			// and a snow particle.
			if (collecting)
			{
				AudioAssistant.Shot("JamBottom");
			}
			else
			{
				yield return new WaitWhile(() => { return animController.isPlaying; });

				animations.PlayDestroyAnimation(animController, false);
				AudioAssistant.Shot("ChipCrush");

				PoolManager pool = SessionAssistant.main.Pool;
				pool.Pop("SnowCrash", new AutoPushParticleEffect.Memento()
				{
					position = transform.position,
					rotation = Quaternion.identity,
				});
			}

			yield return new WaitWhile(() => { return animController.isPlaying; });

			SessionAssistant.main.matching--;
			ParentRemove();
			Destroy(gameObject);
		}
	}
}
