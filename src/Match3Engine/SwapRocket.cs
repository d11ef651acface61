/*
 * Implements a chip that, once activated with a direction, flies slot by slot to the board edge
 * and sets off a fire explosion in each slot it reaches. At the last slot reached, it runs an area
 * explosion, grants energy, notifies listeners and destroys itself. Activation comes from the
 * handler visitor after a swipe or a directional click. Explosions reaching the rocket do not set
 * it off.
 */
using System.Collections;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.Core.EventSystem;
using Match3Engine.ObjectPool;
using Match3Engine.Explosions;
using Match3Engine.Extension;
using UnityEngine;

namespace Match3Engine
{
    public class SwapRocket : Chip
    {
        [SerializeField,Range(0,3)]
        int explosionRadius;

        public int rainbowEnergy = 2;
        public float speed = 5f;
        
        [SerializeField]
        private Sprite flyRocket;

        [SerializeField]
        private GameObject fire;

        [SerializeField]
        private SpriteRenderer rocketRenderer;


        /// <summary>
        /// Set on the first Activate and never cleared, so the flight starts at most once.
        /// </summary>
        bool _activated = false;

        private IExplosionInstruction _explosion;


        protected override void Awake()
        {
            _activated = false;
            // The final area explosion, built once from maps chosen by explosionRadius.
            _explosion = new MapExplosionInstruction(Constants.GetExplosionMap(explosionRadius), Constants.GetImpulseMap(explosionRadius), explosionRadius, Explosion.Fire);
            // The flame stays hidden until SetFlyState shows it at launch.
            fire.SetActive(false);
        }

        protected override bool DoSwap(global::Core.InputModule.Handlers.IHandlerVisitor visitor, Side swapSide)
        {
            visitor.OnSwap(this, swapSide);
            return true;
        }

        protected override bool DoClick(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            // Notifies the visitor only while the rocket is idle and its slot allows swaps, but
            // always reports the click as handled.
            if (!swapping && !move && !LockSwap && !swappingAnim &&
                parentSlot.slot.SwapUnlocked())
            {
                visitor.OnClick(this);
            }
            return true;
        }

        public void Activate(Side swapSide)
        {
            if (_activated == false)
            {
                _activated = !_activated;
                // Marks the chip as being destroyed for the whole flight.
                destroing = _activated;

                AudioAssistant.Shot("RocketFly");
                StartCoroutine(DestroyLine(swapSide));
            }
        }

        /// <summary>
        /// Explosions are reported as handled and otherwise ignored, so the rocket is not set off
        /// or destroyed by them.
        /// </summary>
        protected override bool DoExplode(Explosion type)
        {
            return true;
        }

        /// <summary>
        /// Scans outward in the given direction and returns the first position where the field has
        /// a slot, skipping holes. For example, moving Left from x=4 with no slot at x=3 returns
        /// (2,y). It returns null at the board edge or for Side.Null.
        /// </summary>
        private Slot GetNextSlot(Slot currSlot, Side swapSide)
        {
            Slot result = null;

            switch (swapSide)
            {
                case Side.Left:
                    {
                        for (int i = currSlot.x - 1; 0 <= i; i--)
                        {
                            if (result != null)
                                break;

                            result = FieldAssistant.main.GetSlot(i, currSlot.y);
                        }
                        break;
                    }

                case Side.Top:
                    {
                        int lenght = FieldAssistant.main.field.height;

                        for (int j = currSlot.y + 1; j < lenght; j++)
                        {
                            if (result != null)
                                break;

                            result = FieldAssistant.main.GetSlot(currSlot.x, j);
                        }
                        break;
                    }

                case Side.Right:
                    {
                        int lenght = FieldAssistant.main.field.width;

                        for (int i = currSlot.x + 1; i < lenght; i++)
                        {
                            if (result != null)
                                break;

                            result = FieldAssistant.main.GetSlot(i, currSlot.y);
                        }
                        break;
                    }

                case Side.Bottom:
                    {
                        for (int j = currSlot.y - 1; 0 <= j; j--)
                        {
                            if (result != null)
                                break;

                            result = FieldAssistant.main.GetSlot(currSlot.x, j);
                        }
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Moves at speed units per second. MoveTowards lands exactly on the target, so the
        /// equality test ends the loop.
        /// </summary>
        IEnumerator MoveTo(Vector3 position)
        {
            while (transform.position != position)
            {
                transform.position = Vector3.MoveTowards(transform.position, position, speed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
        }

        IEnumerator DestroyLine(Side side)
        {
            // Using the rocket costs a move. The animate counter is held for the whole flight and
            // released after Destroy at the end.
            SessionAssistant.MovesCount--;
            SessionAssistant.EventCount++;
            SessionAssistant.main.animate++;
            SetFlyState(side);
            Slot lastSlot = parentSlot.slot;
            Slot nextSlot = GetNextSlot(lastSlot, side);
            while (nextSlot != null)
            {
                // Flies to each slot in turn and explodes it on arrival, so slots are hit in order
                // rather than all at once.
                yield return MoveTo(nextSlot.transform.position);
                nextSlot.ProcessExplode(Explosion.Fire);
                lastSlot = nextSlot;
                nextSlot = GetNextSlot(nextSlot, side);
                // When another slot follows, it is recorded; otherwise lastSlot keeps the slot
                // just exploded. If the rocket starts at the edge, lastSlot stays its own slot and
                // the area explosion happens there.
                lastSlot = (nextSlot == null) ? lastSlot : nextSlot;
            }

            // Hides the rocket art before the area explosion at the end of the flight.
            artRoot.SetActive(false);
            yield return _explosion.Do(lastSlot);
            SessionAssistant.logic.CollectEnergy(rainbowEnergy, transform);
            EventManager.Notify<IRocketDestroyHandler>(x => x.OnRocket(lastSlot));
            Destroy(gameObject);
            // Unity defers the object's removal until the end of the frame, so this line still
            // runs after Destroy and balances the counter.
            SessionAssistant.main.animate--;
        }

        void SetFlyState(Side side)
        {
            rocketRenderer.sprite = flyRocket;
            fire.SetActive(true);
            artRootComponent.SetLayer("Particles");

            // The art points Top by default; Bottom turns it 180 degrees, Right turns it -90
            // degrees and Left turns it 90 degrees.
            if (side == Side.Bottom)
                artRoot.transform.Rotate(Vector3.forward * 180);
            else if (side == Side.Right)
                artRoot.transform.Rotate(Vector3.forward *-90);
            else if (side == Side.Left)
                artRoot.transform.Rotate(Vector3.forward *90);
        }


    }
}
