/*
 * Finds the training item whose key equals Name and shows a "Training" notification with its icon
 * and localized text; when no item matches, nothing is shown.
 */
using Assets.Scripts.Cutscene;

namespace Assets.Scripts.Cutscene
{
    [NodeGroup("Other/Notifications")]
    public class AddTrainingNitficationNode : AddNotificationNode
    {
        protected override void ShowNotification()
        {
            var item = MonoSingleton<Training.TrainingController>.Instance.trainingItems.Find(x => x.key == Name);
            if (item)
            {
                var icon = item.icon;
                // A key "jump" is looked up as "jump.Key" in the Training table.
                var trName = Language.Get(item.key + ".Key", "Training");
                questNotification.ShowNotification(TypeName(), icon, trName, duration, animationType == AnimationType.Right);
            }
        }

        public override string TypeName()
        {
            return "Training";
        }
    }
}
