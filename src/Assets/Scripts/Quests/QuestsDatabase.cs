using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// What completing (or opening) each quest changes in the zoo, used to bring an older save in
    /// line with the quests: the buildings a quest leaves behind, the characters it brings and the
    /// animal areas it unlocks.
    /// </summary>
    public class QuestsDatabase : ScriptableObject
    {
        [Serializable]
        public class QuestBuilding
        {
            public string name;
            public string progressSkin;
            /// <summary>
            /// Applies while the quest is Available rather than once it is complete.
            /// </summary>
            public bool isAvailableBuilding;
        }

        [Serializable]
        public class QuestInfo
        {
            public string id;
            public List<QuestBuilding> buildings = new List<QuestBuilding>();
        }

        [Serializable]
        public class CharacterQuest
        {
            public string questKey;
            public string characterName;
            public Vector3 position;
        }

        [Serializable]
        public class AreaQuest
        {
            public string questKey;
            public string areaKey;
        }

        public List<QuestInfo> quests = new List<QuestInfo>();
        public List<CharacterQuest> characterQuests = new List<CharacterQuest>();
        public List<AreaQuest> animalQuests = new List<AreaQuest>();
    }
}
