/*
 * Serializable building definition: a name plus an ordered list of steps, each with a back-office
 * id, a step type, a shop status, and customization holding a price and a sprite name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BuildingSettingsSpace
{
    [Serializable]
    public class BuildingData
    {
        public string name;
        /// <summary>
        /// Starts empty so a newly constructed building has a non-null step list.
        /// </summary>
        public List<StepData> steps = new List<StepData>();

        [Serializable]
        public class StepData
        {
            public enum StepType
            {
                @default,
                progress,
                final
            }

            public string name;
            public int backofficeId;
            public StepType stepType;
            public Shop.Status status;
            public CustomizationData customizationData = new CustomizationData();

            [Serializable]
            public class CustomizationData
            {
                public int price;
                public string sprite;
            }
        }
    }
}
