/*
 * Gathers the positions of immovables with the configured id from the loaded scene objects and
 * returns them through the base conversion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchItemsImmovableStepData : FUESearchStepData
    {
        public int immovableId;
        public override List<Vector2> GetPositions()
        {
            positions.Clear();
            Immovable[] immovables = UnityEngine.Object.FindObjectsOfType<Immovable>();
            foreach (Immovable _immovable in immovables)
            {
                // Skips destroyed objects and immovables with other ids.
                if (_immovable && _immovable.id == immovableId)
                {
                    Vector3 position = _immovable.transform.position;
                    // Immovables that share one position add it only once, so they get a single
                    // marker.
                    if (!positions.Contains(position))
                    {
                        positions.Add(position);
                    }
                }
            }
            return base.GetPositions();
        }
    }
}
