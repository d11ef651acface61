/*
 * Rebuilds the journal entries for a quest pack. UpdateQuests first destroys the previous entries
 * and hides the template. Then, for a non-null pack, it asks the pack for its open groups and
 * clones the template once per group, showing the quest each group reports as available.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Quests.Elements
{
    /// <summary>
    /// The list of a pack's open quest groups, one clone of elementTemplate each.
    /// </summary>
    public class UIQuestsContainer : MonoBehaviour
    {
        public UIQuestElement elementTemplate;

        public BaseQuestPack QuestPack { get; protected set; }

        protected List<QuestGroup> _availableQuests = new List<QuestGroup>();

        private readonly List<UIQuestElement> _elements = new List<UIQuestElement>();

        /// <summary>
        /// Shows the open quests of the pack; a null pack leaves the list empty.
        /// </summary>
        public void UpdateQuests(BaseQuestPack pack, bool needAnimation)
        {
            Clear();
            QuestPack = pack;
            if (pack != null)
                AddAvalailableQuests(needAnimation);
        }

        public virtual void AddAvalailableQuests(bool needAnimation)
        {
            // Needs QuestPack set; UpdateQuests calls this only after assigning a non-null pack.
            _availableQuests = QuestPack.GetAvailableQuestGroups();
            foreach (QuestGroup questGroup in _availableQuests)
                AddQuestElement(questGroup, needAnimation);
        }

        protected void AddQuestElement(QuestGroup questGroup, bool needAnimation)
        {
            UIQuestElement element = this.InstantiateClone(elementTemplate, Sibling.SetAsLastSibling);
            element.SetQuest(questGroup.GetAvalailableQuest(), needAnimation);
            _elements.Add(element);
        }

        public void Clear()
        {
            // The template stays in the hierarchy but hidden, so only clones show; clones already
            // destroyed elsewhere are skipped by the null check.
            if (elementTemplate != null)
                elementTemplate.gameObject.SetActive(false);
            foreach (UIQuestElement element in _elements)
            {
                if (element != null)
                    Destroy(element.gameObject);
            }
            _elements.Clear();
            _availableQuests.Clear();
        }
    }
}
