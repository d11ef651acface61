using UnityEngine;

namespace Shop
{
    /// <summary>
    /// Something the shop sells, found by key. A locked item unlocks once the quest
    /// questIDToUnlock is complete (at once when it names none).
    /// </summary>
    [CreateAssetMenu(menuName = "Shop/ShopItem")]
    public class ShopItem : ScriptableObject
    {
        public string key;
        public Status status;
        public string questIDToUnlock;

        public virtual bool CheckConditions()
        {
            if (string.IsNullOrEmpty(questIDToUnlock))
            {
                return true;
            }
            var quest = Assets.Scripts.Quests.QuestSystem.Instance.GetQuestByName(questIDToUnlock);
            return quest != null && quest.Status == Assets.Scripts.Quests.Quest.State.Complete;
        }
    }
}
