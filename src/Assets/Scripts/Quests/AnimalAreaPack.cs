using System.Xml;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// The quests of one animal area, played from the journal's area tab once the area is
    /// unlocked.
    /// </summary>
    public class AnimalAreaPack : BaseQuestPack
    {
        public override void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            Id = reader.GetAttribute("id");
            Name = reader.GetAttribute("name") ?? string.Empty;
            ReadQuests(reader);
        }

        public override void ReadQuests(XmlReader reader)
        {
            while (reader.ReadToFollowing("quest"))
            {
                Quest quest = Quest.ReadXml(reader.ReadSubtree(), this);
                if (quest != null)
                    AddQuest(quest);
            }
        }
    }
}
