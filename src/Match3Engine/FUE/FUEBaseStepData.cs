using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// What a tutorial step shows: its mask, and its popup (text, icons, where it stands when
    /// shown and where it comes from and goes to).
    /// </summary>
    [Serializable]
    public class FUEBaseStepData
    {
        public FUEMaskProperties maskProperties = new FUEMaskProperties();
        public List<Vector2> popupShownPositions = new List<Vector2>();
        public List<Vector2> popupHidePositions = new List<Vector2>();
        public string popupTextKey;
        public List<Sprite> popupAdditionalIcons = new List<Sprite>();

        /// <summary>
        /// Size factor of the mask, in cells.
        /// </summary>
        public float GetScale()
        {
            return maskProperties.scale;
        }
    }
}
