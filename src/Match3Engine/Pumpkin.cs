/*
 * Multi-slot ability that fills a liquid bottle and, when it is full, sets off a board-wide fire
 * blast. The ILiquidBottle members are forwarded to bottleImpl, and bottle events drive the
 * shader's _Progress value and the blast. Explosions and nearby matches add one unit per event
 * count while the session is playing. DestroyField raises the matching and animate counters,
 * explodes every slot in order of distance from the pumpkin area and lowers the counters. It then
 * removes this ability from each covered chip and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core.InputModule.Handlers;
using Match3Engine.Core;
using Match3Engine.Core.Ability;
using Match3Engine.Core.Ability.Interact;

namespace Match3Engine
{
	public class Pumpkin : Ability, ILiquidBottle
	{
		[SerializeField] ArtRootComponent artRoot;
		[SerializeField] Renderer luquidRenderer;
		[SerializeField] Animation animationController;
		[SerializeField] LiquidBottle bottleImpl;

		int _width;
		int _height;
		int _eventCount;

		readonly string _filledParamName = "_Progress";

		public bool Filled => bottleImpl.Filled;

		public bool Emptied => bottleImpl.Emptied;

		public bool FullReserve => bottleImpl.FullReserve;

		public bool EmptyReserve => bottleImpl.EmptyReserve;

		public float ReservedCapacity => bottleImpl.ReservedCapacity;
		public float FillingProgress => bottleImpl.FillingProgress;
		public float FillingProgressLimit => bottleImpl.FillingProgressLimit;

		public Animation AnimationController => animationController;
        public float Capacity
		{
			get { return bottleImpl.Capacity; }
			set { bottleImpl.Capacity = value; }
		}

		public float ProccesSpeed
		{
			get { return bottleImpl.ProccesSpeed; }
			set { bottleImpl.ProccesSpeed = value; }
		}

		public void Initialize(Match3Level.CellData data)
		{
			_width = data.width;
			_height = data.height;
			_eventCount = SessionAssistant.EventCount;

			Capacity = data.pumpkinCapacity;
			// ProccesSpeed is fixed at 5 whatever the level data says, and the shader starts
			// empty.
			ProccesSpeed = 5;
			SetFilled(0);

			bottleImpl.OnFilled     += OnFilled;
			bottleImpl.OnProccesing += OnProccesing;
			bottleImpl.OnEmptied    += OnEmptied;
		}

		public void ReserveCapacity(float amount)
		{
			bottleImpl.ReserveCapacity(amount);
		}

		void OnFillTriggerReaction()
		{
			// Ignored while not playing, once the bottle is full, or for a second time within the
			// same event count.
			if (SessionAssistant.IsPlaying && !bottleImpl.Filled && _eventCount < SessionAssistant.EventCount)
			{
				_eventCount = SessionAssistant.EventCount;
				FillIn(1);
			}
		}

		void OnEmptied(LiquidBottle liquid)
		{

		}

		void OnProccesing(LiquidBottle liquid)
		{
			// Shader progress is a ratio: progress 3 in a capacity of 6 gives 0.5.
			SetFilled(liquid.FillingProgress / liquid.Capacity);
		}

		void OnFilled(LiquidBottle liquid)
		{
			StartCoroutine(DestroyField());
		}

		public void FillIn(float amount)
		{
			bottleImpl.FillIn(amount);
		}

		void SetFilled(float value)
		{
			luquidRenderer.material.SetFloat(_filledParamName, value);
		}

		public void SetPosition()
		{
			Slot top = FieldAssistant.main.GetSlot(X, Y);
			// The opposite corner is width - 1 slots right and height - 1 slots down from the
			// anchor slot.
			Slot bot = FieldAssistant.main.GetSlot(X + (_width - 1), Y - (_height - 1));

			Vector3 size = bot.transform.position - top.transform.position;
			// Local position is half the vector between the two corner slots' world positions;
			// corners 2 units apart in x give an x offset of 1.
			transform.localPosition = new Vector3(size.x / 2, size.y / 2, transform.position.z);
		}

		public override void OnFocused()
		{
			// do nothing
		}

		public override void OnUnfocused()
		{
			// do nothing
		}

		public override int GetLayer()
		{
			return artRoot.GetOrderLayer();
		}

		public override void SetLayer(int layer)
		{
			// do nothing
		}

		public override bool OnClick(IHandlerVisitor visitor)
		{
			visitor.OnClick(this);
			return true;
		}

		public override bool OnExplode(Explosion type)
		{
			OnFillTriggerReaction();
			return true;
		}

		public override bool OnMatch()
		{
			return true;
		}

		public override bool OnMatchNear(int nearId)
		{
			OnFillTriggerReaction();			
			return true;
		}

		public override bool OnMove(IHandlerVisitor visitor, Vector3 position)
		{
			return true;
		}

		public override bool OnPressDown(IHandlerVisitor visitor)
		{
			return true;
		}

		public override bool OnPressUp(IHandlerVisitor visitor)
		{
			return true;
		}

		public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
		{
			return true;
		}

		void SelfDestroy()
		{
			int x = X;
			int y = Y;

			for (int widthIt = 0; widthIt < _width; widthIt++)
			{
				for (int heightIt = 0; heightIt < _height; heightIt++)
				{
					var slot = FieldAssistant.main.GetSlot(x + widthIt, y - heightIt);
					var chip = slot.GetChip();

					// Every covered slot must exist and hold a chip; each chip drops this pumpkin
					// before the GameObject is destroyed.
					chip.RemoveAbility<Pumpkin>(this);
				}
			}

			Destroy(gameObject);
		}

		IEnumerator DestroyField()
		{
			SessionAssistant.main.animate++;
			SessionAssistant.main.matching++;

			yield return new WaitForSeconds(0.5f);

			Slot borderSlot = FieldAssistant.main.GetSlot(X + (_width - 1), Y - (_height - 1));
			Vector2 center = new Vector2((X + borderSlot.X) / 2, (Y + borderSlot.Y) / 2);

			// Sorting a copy leaves FieldAssistant.main.allSlots unchanged.
			var slots = new List<Slot>(FieldAssistant.main.allSlots);
			// Orders slots by squared distance from the centre, truncated to int, so slots whose
			// squared distances differ by less than 1 compare as equal.
			slots.Sort((sA, sB) => { return (int)((Mathf.Pow(sA.x - center.x, 2) + Mathf.Pow(sA.y - center.y, 2)) - (Mathf.Pow(sB.x - center.x, 2) + Mathf.Pow(sB.y - center.y, 2))); });

			int count = 0;

			ContentAssistant.main.GetItem("Rainbow_Boom", transform.position);
			artRoot.gameObject.SetActive(false);

			for (int i = 0; i < slots.Count; i++)
			{
				slots[i].ProcessExplode(Explosion.Fire);
				// count resets after every 8 explosions, so up to eight slots explode per frame,
				// spreading outward.
				if (7 < ++count)
				{
					count = 0;
					yield return null;
				}
			}

			yield return new WaitForSeconds(0.5f);

			SessionAssistant.main.matching--;
			SessionAssistant.main.animate--;

			SelfDestroy();
		}
	}
}
