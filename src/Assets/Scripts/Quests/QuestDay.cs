/*
 * Reads one story day from its XML element and tells when its quests are done. ReadXml takes the
 * day number, builds the pack id from the parent chapter, then passes the element to ReadQuests,
 * so ParentChapter must be set first.
 */
using System.Globalization;
using System.Xml;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// One day of a story chapter: the quests played before the story moves on to the next day.
    /// </summary>
    public class QuestDay : BaseQuestPack
    {
        public new int Id;
        public QuestChapter ParentChapter;

        public override void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            Id = int.Parse(reader.GetAttribute("id"), CultureInfo.InvariantCulture);
            // For example, chapter "c1" with day 2 gives "c1_2".
            base.Id = ParentChapter != null ? ParentChapter.Id + "_" + Id : Id.ToString(CultureInfo.InvariantCulture);
            Name = reader.GetAttribute("name") ?? string.Empty;
            ReadQuests(reader);
        }

        public override void ReadQuests(XmlReader reader)
        {
            while (reader.ReadToFollowing("quest"))
            {
                Quest quest = Quest.ReadXml(reader.ReadSubtree(), this);
                // Quests that Quest.ReadXml returns as null are skipped.
                if (quest != null)
                    AddQuest(quest);
            }
        }

        public bool IsCompleted()
        {
            // A day whose two counts are both zero counts as completed.
            return GetCompletedQuestsCount() == GetTotalQuestsCount();
        }
    }
}
