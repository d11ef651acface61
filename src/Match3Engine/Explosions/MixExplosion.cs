using System.Collections;
using Match3Engine.Core.Ability.Interact;
using UnityEngine;

namespace Match3Engine.Explosions
{
    /// <summary>
    /// The blast of two bombs swapped into each other: one blast of the bigger map their radii
    /// add up to (at most 3).
    /// </summary>
    public class MixExplosion : IExplosion
    {
        private readonly int _radiusA;
        private readonly int _radiusB;

        public MixExplosion(int radiusA, int radiusB)
        {
            _radiusA = radiusA;
            _radiusB = radiusB;
        }

        public (int radiusA, int radiusB) GetExplosionRadius()
        {
            return (_radiusA, _radiusB);
        }

        public IEnumerator Do(Bomb context)
        {
            int radius = Mathf.Min(3, _radiusA + _radiusB + 1);
            MapExplosion explosion = new MapExplosion(Constants.GetExplosionMap(radius), Constants.GetImpulseMap(radius), Explosion.Fire);
            yield return explosion.Do(context);
        }
    }
}
