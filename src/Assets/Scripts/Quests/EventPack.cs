/*
 * Quest pack for an event. It is read from an element carrying id, name and an optional
 * continueWhenAnyQuestComplete flag, with its quests inside a nested quests element. The pack
 * counts as unlocked when that flag is set and some quest is already complete, or otherwise when
 * every condition node passes. While locked it reports no available quest groups. TryRunEventPack
 * starts autostart quests only when the pack is unlocked and no action sequence is running.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Assets.Scripts.Cutscene;

namespace Assets.Scripts.Quests
{
    public class EventPack : BaseQuestPack
    {
        public bool continueWhenAnyQuestComplete = true;
        public List<ConditionNode> Conditions = new List<ConditionNode>();

        public override void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();

            Id = reader.GetAttribute("id");
            Name = reader.GetAttribute("name") ?? string.Empty;

            var continueValue = reader.GetAttribute("continueWhenAnyQuestComplete");

            if (!string.IsNullOrEmpty(continueValue))
            {
                // bool.Parse accepts only true or false, ignoring case, and throws on anything
                // else. An absent or empty attribute keeps the default of true.
                continueWhenAnyQuestComplete = bool.Parse(continueValue);
            }

            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                    continue;

                switch (reader.Name)
                {
                    case "quests":
                        // ReadSubtree keeps quest parsing inside the quests element, so it cannot
                        // read past its end.
                        XmlReader xmlNode = reader.ReadSubtree();
                        ReadQuests(xmlNode);
                        break;
                }
            }
        }

        public override void ReadQuests(XmlReader reader)
        {
            while (reader.ReadToFollowing("quest"))
            {
                if (reader.NodeType != XmlNodeType.Element)
                    continue;

                // Each quest is parsed from its own subtree, and a null result is skipped instead
                // of added.
                Quest quest = Quest.ReadXml(reader.ReadSubtree(), this);
                if (quest != null)
                {
                    AddQuest(quest);
                }
            }
        }

        public override List<QuestGroup> GetAvailableQuestGroups()
        {
            if (!IsEventPackUnlocked())
            {
                return new List<QuestGroup>(0);
            }

            return base.GetAvailableQuestGroups();
        }

        public bool IsEventPackUnlocked()
        {
            if (continueWhenAnyQuestComplete)
            {
                bool isAnyQuests = Quests.Any(x => x.Value.Status == Quest.State.Complete);

                if (isAnyQuests)
                {
                    return true;
                }
            }

            // Conditions are refreshed before their state is read, because most nodes compute
            // _state in Update. With no conditions at all, All returns true and the pack counts as
            // unlocked.
            Conditions.ForEach((x) => { x.Update(); });

            return Conditions.All((x) => x.GetState());
        }

        public void TryRunEventPack()
        {
            if (IsEventPackUnlocked() && ActionManager.Instance.IsRunning == false)
            {
                RunZeroQuests();
            }
        }
    }
}
