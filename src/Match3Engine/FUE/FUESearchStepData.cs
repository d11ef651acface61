/*
 * Base data for steps that point arrows at several field spots, holding the arrow pivot, the
 * rotation and a position list filled by subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    public abstract class FUESearchStepData : FUEWithAdditionalItemsStepData
    {
        public Vector2 arrowPivot;
        public Vector3 arrowRotation;
        protected List<Vector2> positions = new List<Vector2>();
        public virtual List<Vector2> GetPositions()
        {
            // Builds a new list on each call, passing every stored position through the field
            // camera's ScreenToWorldPoint.
            List<Vector2> list = new List<Vector2>();
            for (int i = 0; i < positions.Count; i++)
            {
                var pos = this.positions[i];         
                Vector3 screenPos = FieldCamera.ScreenToWorldPoint(pos);     
                list.Add(screenPos);
            }
            return list;
        }
    }
}
