using System;
using System.Collections.Generic;

namespace Match3Engine.FUE
{
    /// <summary>
    /// Step data with extra items (hands, arrows) put on screen along with the popup.
    /// </summary>
    [Serializable]
    public class FUEWithAdditionalItemsStepData : FUEBaseStepData
    {
        public List<AdditionalItem> additionalItems = new List<AdditionalItem>();
    }
}
