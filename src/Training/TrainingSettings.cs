using System.Collections.Generic;
using UnityEngine;

namespace Training
{
    public class TrainingSettings : ScriptableObject
    {
        /// <summary>
        /// Whether the training feature is in the game at all.
        /// </summary>
        public bool isOn = true;
        public string questIDToUnlockTraining;
        public string trainingFUEName;
        public List<TrainingItem> trainings = new List<TrainingItem>();
    }
}
