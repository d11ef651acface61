/*
 * Box chip that takes several hits, at most one per event count, and breaks once its power level
 * drops below zero. Each hit lowers the level, and AttackRoutine swaps in the box sprite for that
 * level. The final hit runs DestroyRoutine, which collects the toy if there is one and otherwise
 * plays the destroy animation. _processing blocks new hits while a routine runs.
 */
using UnityEngine;
using System.Collections;
using Core.InputModule.Handlers;
using Match3Engine.Core.EventSystem;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.Builder.Resource;
using Match3Engine.ObjectPool;
using Match3Engine.Memento;

namespace Match3Engine
{
	public class ToyBox : Chip
	{
		[SerializeField] bool _toyInside;
		[SerializeField] int _powerLevel;

		[SerializeField] SpriteRenderer _toyRenderer;
		[SerializeField] SpriteRenderer _boxRenderer;

        bool _processing;
		int _eventCountBorn;

		Sprite[] _boxLevelSprites;

		protected override void Awake()
		{
			base.Awake();
			FieldAssistant.main.CacheItem(this);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			FieldAssistant.main.RemoveCachedItem(this);
		}

		public void Initialize(Match3Level.CellData data)
		{
			this._processing = false;
			this._eventCountBorn = SessionAssistant.EventCount;

			this._toyInside = data.toyInside;
			// Power is clamped to 0..2, so a box takes one to three hits. Sprites 0 up to that
			// level are copied; power 2 copies three.
			this._powerLevel = Mathf.Clamp(data.toyBoxPowerLevel, 0, 2);

			var resource = ResourceManager.GetResource<ToyBoxResources>("Match3/ToyBoxResources", string.Empty);
			_boxLevelSprites = new Sprite[_powerLevel + 1];

			for (int i = _powerLevel; 0 <= i; i--)
			{
				_boxLevelSprites[i] = resource.sprites[i];
			}

            // The toy shows only when a toy is inside and the box is at power 0.
            _toyRenderer.gameObject.SetActive(this._toyInside && !(0 < _powerLevel));
            _boxRenderer.sprite = _boxLevelSprites[_powerLevel];
        }	

		public bool Attack()
		{
			// Rejected while a routine runs, after the box has broken, or twice in one event
			// count. For example, a box at power 1 drops to 0 and runs AttackRoutine; the next hit
			// takes it to -1 and runs DestroyRoutine.
			if (!_processing && 0 <= _powerLevel && _eventCountBorn != SessionAssistant.EventCount)
			{
				_eventCountBorn = SessionAssistant.EventCount;
				_processing = !_processing;

				if (--_powerLevel < 0)
				{
					StartCoroutine(DestroyRoutine());
				}
				else
				{
					StartCoroutine(AttackRoutine());
				}

				return true;
			}

			return false;
		}

		protected override bool DoClick(IHandlerVisitor visitor)
		{
			visitor.OnClick(this);
			return true;
		}

		protected override bool DoExplode(Explosion type)
		{
			return Attack();
		}

		protected override bool DoMatchNear(int nearId)
		{
			return Attack();
		}

		IEnumerator AttackRoutine()
		{
			SessionAssistant.main.matching++;
			{
				PoolManager pool = SessionAssistant.main.Pool;
				pool.Pop("RedBoxCrash", new AutoPushParticleEffect.Memento()
				{
					position = transform.position,
					rotation = Quaternion.identity,
				});
			}

			yield return new WaitForSeconds(0.1f);

			_toyRenderer.gameObject.SetActive(this._toyInside && !(0 < _powerLevel));
			_boxRenderer.sprite = _boxLevelSprites[_powerLevel];

			// Clearing _processing re-enables hits; DestroyRoutine never clears it.
			_processing = !_processing;
			SessionAssistant.main.matching--;
		}

		IEnumerator DestroyRoutine()
		{
			SessionAssistant.main.matching++;
			// Collect is called only when a toy is inside. If there is no toy, or the logic
			// declines it, the destroy animation runs instead.
			bool collecting = _toyInside && SessionAssistant.logic.Collect(new CollectItemData()
			{
				id = (int)id,
				item = this.transform,
				bornPos = this.transform.position,
				prefabName = "ToyBoxToyCollectEffect",
				upScale = 1f,
			});

			if (!collecting)
			{
				animations.PlayDestroyAnimation(animController, false);
				AudioAssistant.Shot("ChipCrush");

				yield return new WaitWhile(() => { return animController.isPlaying; });
			}

			SessionAssistant.main.matching--;
			ParentRemove();
			Destroy(gameObject);
		}
	}
}
