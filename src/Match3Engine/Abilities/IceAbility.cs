/*
 * Ice layer on a chip that loses one power point per qualifying hit and is removed when power
 * reaches zero. SetPower stores the power, sets the match lock flag and picks the sprite.
 * Explosions, matches on the chip and, for friable chips, nearby matches all go through AttackIce.
 * AttackIce compares its saved event count with SessionAssistant.EventCount, so one game event
 * takes at most one point, and OnFocused resets that saved count.
 */
using UnityEngine;
using Core.InputModule.Handlers;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.ObjectPool;
using Match3Engine.Core.Ability;

namespace Match3Engine.Abilities
{
	public class IceAbility : Ability
	{
		public int Power { get; private set; }

		[SerializeField]
		Sprite[] powerSprites;

		[SerializeField]
		SpriteRenderer skinRenderer;
		int _eventCountBorn;


		public void SetPower(int power)
		{
			Power = power;
			// _lockMatch is set for power 4 or more and cleared for 3 or less.
			_lockMatch = 4 <= Power;

            // Power 1 shows powerSprites[0] and power 3 shows powerSprites[2]; a power of zero, a
            // negative power or one past the array hides the skin with a null sprite.
            int id = Power - 1;
            if (0 <= id && id < powerSprites.Length)
            {
                SetSkin(powerSprites[id]);
            }
            else
            {
                SetSkin(null);
            }
		}

		public override void OnFocused()
		{
			this._eventCountBorn = SessionAssistant.EventCount;
		}

		public override void OnUnfocused()
		{

		}

		public override int GetLayer()
		{
			return skinRenderer.sortingOrder;
		}

		public override void SetLayer(int layer)
		{
			skinRenderer.sortingOrder = layer;
		}

		public override bool OnClick(IHandlerVisitor visitor)
		{
			visitor.OnClick(this);
			return true;
		}

		public override bool OnPressDown(IHandlerVisitor visitor)
		{
			return true;
		}

		public override bool OnMove(IHandlerVisitor visitor, Vector3 position)
		{
			return true;
		}

		public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
		{
			return true;
		}

		public override bool OnPressUp(IHandlerVisitor visitor)
		{
			return true;
		}

		public override bool OnExplode(Explosion type)
		{
			AttackIce();
			return true;
		}

		public override bool OnMatch()
		{
			AttackIce();
			return true;
		}

		public override bool OnMatchNear(int nearId)
		{
			// A nearby match chips the ice only when the root chip is friable.
			Chip chip = GetRoot() as Chip;
			if (chip.friable)
			{
				AttackIce();
			}

			return true;
		}

		void AttackIce()
		{
			if (this._eventCountBorn < SessionAssistant.EventCount && SessionAssistant.IsPlaying)
			{
				_eventCountBorn = SessionAssistant.EventCount;
				// Dropping to 0 here also clears the sprite before the ability is removed.
				SetPower(Power = Power - 1);

				if (Power <= 0)
				{
					GetRoot().RemoveAbility<IceAbility>(this);
					Destroy(gameObject);
				}

				PoolManager pool = SessionAssistant.main.Pool;
				pool.Pop("IceCrush", new AutoPushParticleEffect.Memento()
				{
					position = transform.position,
					rotation = Quaternion.identity,
				});
			}
		}

		void SetSkin(Sprite skin)
		{
			skinRenderer.sprite = skin;
		}

	}
}
