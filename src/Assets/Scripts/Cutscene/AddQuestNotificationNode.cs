/*
 * Looks up the quest named by Name, loads its icon from the common resources bundle and shows a
 * notification with the quest's localized title; an unknown quest shows nothing.
 */
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    [NodeGroup("Other/Notifications")]
    public class AddQuestNotificationNode : AddNotificationNode
    {
        protected override void ShowNotification()
        {
            Quest quest = MonoSingleton<QuestSystem>.Instance.GetQuestByName(Name);
            if (quest == null)
                return;
            var icon = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<UnityEngine.Sprite>("commonresources",
                "UI/QuestIcons", quest.GetQuestIconName(), "png", true);
            // The title key is the quest Id followed by ".Title"; e.g. Id 12 gives "12.Title" in
            // the Quests table.
            var questName = Language.Get(string.Format("{0}.Title", quest.Id), "Quests");
            questNotification.ShowNotification(TypeName(), icon, questName, duration,  animationType == AnimationType.Right);
        }
    }
}
