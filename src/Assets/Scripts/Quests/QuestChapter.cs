using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// A chapter of the story, played on one zoo location, made of days in order.
    /// </summary>
    public class QuestChapter
    {
        public string Id;
        public int LocationIndex;
        public List<QuestDay> Days = new List<QuestDay>();

        /// <summary>
        /// The id of the day in progress.
        /// </summary>
        public int CurrentDayId
        {
            get { return GetCurrentDay().Id; }
        }

        public static QuestChapter ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            QuestChapter chapter = new QuestChapter();
            chapter.Id = reader.GetAttribute("id");
            string location = reader.GetAttribute("location");
            chapter.LocationIndex = string.IsNullOrEmpty(location) ? 0 : int.Parse(location, CultureInfo.InvariantCulture);

            while (reader.ReadToFollowing("day"))
            {
                QuestDay day = new QuestDay();
                day.ParentChapter = chapter;
                day.ReadXml(reader.ReadSubtree());
                chapter.Days.Add(day);
            }
            return chapter;
        }

        /// <summary>
        /// The first day with a quest left to complete; the last day once all are done.
        /// </summary>
        public QuestDay GetCurrentDay()
        {
            for (int i = 0; i < Days.Count; i++)
            {
                if (!Days[i].IsCompleted())
                    return Days[i];
            }
            return Days[Days.Count - 1];
        }

        public bool IsCompleted()
        {
            for (int i = 0; i < Days.Count; i++)
            {
                if (!Days[i].IsCompleted())
                    return false;
            }
            return true;
        }
    }
}
