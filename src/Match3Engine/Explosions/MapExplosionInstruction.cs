/*
 * Applies an explosion described by offset maps around a center slot. Do first pushes impulses to
 * chips listed in the optional impulse map. It then explodes each slot in the explosion map,
 * delaying each one by its chip's impulse animation, and explodes the center at once. Finally it
 * spawns a pooled crush effect chosen by force and waits for the longest of those delays. Each map
 * row holds an x offset in column 0 and a y offset in column 1.
 */
using System.Collections;
using Match3Engine.Core.Ability;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Match3Engine.Explosions
{
	public class MapExplosionInstruction : IExplosionInstruction
	{
		private readonly int[,] _explosionMap;
		private readonly int[,] _impulseMap;
		private readonly int _force;
		private Match3Engine.Core.Ability.Interact.Explosion _explosionType;
		
		public MapExplosionInstruction(int[,] explosionMap, int[,] impulseMap, int force, Match3Engine.Core.Ability.Interact.Explosion explosionType)
		{
			_explosionMap = explosionMap;
			_impulseMap = impulseMap;
			_force = force;
			_explosionType = explosionType;
		}

		public IEnumerator Do(Slot center)
		{
			ImpulseProcess(center);
		
			float explosionMaxDelay = KillProcess(center);
		
			PoolManager pool = SessionAssistant.main.Pool;
			// _force indexes Constants.BombCrushEffects, so it must be a valid index there.
			string bombCrushEffect = Constants.BombCrushEffects[_force];
			pool.Pop(bombCrushEffect, new AutoPushParticleEffect.Memento()
			{
				position = center.transform.position, 
				rotation = Quaternion.identity
			});
		
			yield return new WaitForSeconds(explosionMaxDelay);
		}
		
		private float KillProcess(Slot center)
		{
			int x = center.x;
			int y = center.y;
			
			Slot target;
			Chip chip;
			Vector3 direction;
			Vector3 relative;
			float distanceChiper;
			float abilityDelay = 0f;
			float instructionDelay = 0f;
			for(int i=0; i<_explosionMap.GetLength(0); i++)
			{
				target = FieldAssistant.main.GetSlot(x+_explosionMap[i,0], y+_explosionMap[i,1]);
				// Offsets that land on no slot are skipped.
				if(target != null)
				{
					chip = target.GetChip();
					if(chip && !chip.collapseToPowerup)
					{
						relative = target.transform.position - center.transform.position;
						direction = relative.normalized;
						distanceChiper = relative.magnitude;
						
						// Here force falls with distance. With _force 2 and a distance of 1.5,
						// (2+1)/1.5*0.5 = 1.
						float impulseForce = (_force+1)/distanceChiper * 0.5f;
						
						if(chip.explosionStressEnable)
						{
							abilityDelay = chip.PlayImpulse(direction, impulseForce, 0.25f);
							// instructionDelay keeps the largest impulse delay seen, which Do then
							// waits out.
							instructionDelay = instructionDelay < abilityDelay ? abilityDelay : instructionDelay;
						}
						else
						{
							abilityDelay = 0f;
						}
					}
					
					// The slot's explosion is deferred by the chip's impulse delay so the push
					// animation plays before the slot explodes.
					InvokeHelper.Invoke(target.ProcessExplode, _explosionType, abilityDelay);
					target.ShowSelection();
					target.HideSelection(1.3f, 0.2f);
				}
			}
		
			// The center is exploded immediately, on its own, separate from the map loop.
			center.ProcessExplode(_explosionType);
			center.ShowSelection();
			center.HideSelection(1.3f, 0.2f);
			
			return instructionDelay;
		}
		
		private void ImpulseProcess(Slot center)
		{
			// A null impulse map means no extra push.
			if (_impulseMap == null) return;
			
			int x = center.x;
			int y = center.y;
			
			Slot target;
			Chip chip;
			Vector3 direction;
			Vector3 relative;
			float distanceChiper;
			for(int i=0; i<_impulseMap.GetLength(0); i++)
			{
				target = FieldAssistant.main.GetSlot(x+_impulseMap[i,0], y+_impulseMap[i,1]);
				// Only slots with an empty ability list receive a push.
				if(target != null && target.EmptyAbilityList)
				{
					chip = target.GetChip();
					if(chip != null && chip.explosionStressEnable)
					{
						relative = target.transform.position - center.transform.position;
						direction = relative.normalized;
						distanceChiper = relative.magnitude;
						// Unlike KillProcess, force here grows with distance. With _force 2 and a
						// distance of 1.5, 1.5/3*0.5 = 0.25.
						float impulseForce = distanceChiper/(_force+1) * 0.5f;
						
						chip.PlayImpulse(direction, impulseForce, 0.25f);
					}
				}
			}
		}
	}
}
