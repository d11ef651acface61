/*
 * Explodes a bomb over a pattern of slot offsets. Each map is an N-by-2 array whose rows are (dx,
 * dy) offsets from the bomb's slot. Do first runs the stress pass over the explosion map, which
 * explodes and highlights each slot there and collects the largest impulse value. It then runs the
 * impulse pass, which only pushes chips found through the optional impulse map. After that, the
 * bomb is offered to the session logic's Collect with an energy effect, its energy is credited,
 * and the coroutine waits for the largest impulse value.
 */
using System.Collections;
using Match3Engine.Core.Ability.Interact;
using UnityEngine;

namespace Match3Engine.Explosions
{
    public class MapExplosion : IExplosion
    {
        private readonly Explosion _explosionType;
        private readonly int[,] _explosionMap;
        private readonly int[,] _impulseMap;
        
        public MapExplosion(int[,] explosionMap, int[,] impulseMap, Explosion explosionType)
        {
            _explosionMap = explosionMap;
            _impulseMap = impulseMap;
            _explosionType = explosionType;
        }
        
        public virtual IEnumerator Do(Bomb context)
        {
            var explosionMaxDelay = DoExplosionStress(context);
            DoExplosionImpulse(context);
            
            var ld = SessionAssistant.logic;
            var data = new CollectItemData
            {
                id = context.id,
                item = context.transform,
                bornPos = context.transform.position,
                prefabName = "EnergyCollectEffect",
            };
            var collectSuccess = ld.Collect(data);
            // Energy is credited whether or not Collect succeeded.
            SessionAssistant.logic.CollectEnergy(context.Energy, context);
            
            // Waiting for the largest impulse value delays the coroutine's end until the longest
            // chip impulse started here has played. The value is 0 when none played.
            yield return new WaitForSeconds(explosionMaxDelay);
        }

        private float DoExplosionStress(Bomb context)
        {
            var rootX = context.parentSlot.slot.x;
            var rootY = context.parentSlot.slot.y;
            var impulse = 0f;
            var impulseMax = 0f;
            
            // Offsets that land outside the field come back as null slots and are skipped.
            for (var i = 0; i < _explosionMap.GetLength(0); i++)
            {
                var slot = FieldAssistant.main.GetSlot(rootX + _explosionMap[i, 0], rootY + _explosionMap[i, 1]);
                if (slot == null)
                {
                    continue;
                }
                
                var chip = slot.GetChip();
                // Only slots without abilities whose chip is not collapsing into a powerup get an
                // impulse. Every non-null slot is still exploded and highlighted below.
                if (slot.EmptyAbilityList && chip != null && !chip.collapseToPowerup)
                {
                    var vec = slot.transform.position - context.parentSlot.slot.transform.position;
                    var dir = vec.normalized;
                    var len = vec.magnitude;
                    // Nearer chips get stronger stress. For example, with Radius 1 a neighbour at
                    // distance 1 gets coef 1, and one at distance 2 gets 0.5.
                    var coef = (context.Radius + 1) / len * 0.5f;

                    if (chip.explosionStressEnable)
                    {
                        impulse = chip.PlayImpulse(dir, coef);
                        // impulseMax keeps the largest value returned by PlayImpulse, which Do
                        // uses as its wait time.
                        impulseMax = impulse < impulseMax ? impulseMax : impulse;
                    }
                    else
                    {
                        impulse = 0f;
                    }
                }
                
                InvokeHelper.Invoke(slot.ProcessExplode, _explosionType, impulse);
                slot.ShowSelection();
                slot.HideSelection(1.3f, 0.2f);
            }

            return impulseMax;
        }
        
        private void DoExplosionImpulse(Bomb context)
        {
            // Only the impulse map is optional. The explosion map is read without a null check.
            if (_impulseMap == null)
            {
                return;
            }
            var rootX = context.parentSlot.slot.x;
            var rootY = context.parentSlot.slot.y;
            
            for (var i = 0; i < _impulseMap.GetLength(0); i++)
            {
                var slot = FieldAssistant.main.GetSlot(rootX + _impulseMap[i, 0], rootY + _impulseMap[i, 1]);
                if (slot == null || !slot.EmptyAbilityList)
                {
                    continue;
                }
                
                var chip = slot.GetChip();
                if (chip == null || !chip.explosionStressEnable)
                {
                    continue;
                }

                // Distance is measured from the bomb's own transform, while the stress pass
                // measures from its slot's transform.
                var vec = slot.transform.position - context.transform.position;
                var dir = vec.normalized;
                var len = vec.magnitude;
                // This coefficient grows with distance, the inverse of the stress formula. For
                // example, with Radius 1 a chip at distance 2 gets 1, and one at distance 1 gets
                // 0.25.
                var coef = len / (context.Radius + 1) * 0.5f;
                chip.PlayImpulse(dir, coef);
            }
        }
    }
}
