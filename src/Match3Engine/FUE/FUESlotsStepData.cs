using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// Step data of a step taught on cells: the cells that stay playable, the centre cell and its
    /// partner (grid coordinates), and how far each extra item sits from the swap.
    /// </summary>
    [Serializable]
    public class FUESlotsStepData : FUEWithAdditionalItemsStepData
    {
        public List<Vector2> availSlots = new List<Vector2>();
        public Vector2 centerSlot;
        public Vector2 nearSlot;
        public List<Vector2> additionalItemsOffset = new List<Vector2>();
    }
}
