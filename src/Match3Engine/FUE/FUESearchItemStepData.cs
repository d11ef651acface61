using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// Step data that finds the one thing the step points at.
    /// </summary>
    [Serializable]
    public abstract class FUESearchItemStepData : FUEWithAdditionalItemsStepData
    {
        public abstract Vector2 GetPosition();
    }
}
