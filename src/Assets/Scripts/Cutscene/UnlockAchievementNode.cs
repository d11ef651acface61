/*
 * Action that reports an achievement and then ends. Starting it finishes it at once, and
 * force-finishing it also reports the achievement.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    public class UnlockAchievementNode : ActionNode
    {
        public SocialServices.AchievementIds achievementId;

        public UnlockAchievementNode()
        {
        }

        public override void Start()
        {
            base.Start();
            UnlockAchievement();
            base.Finish();
        }

        public override void ForceFinish()
        {
            UnlockAchievement();
            base.ForceFinish();
        }

        private void UnlockAchievement()
        {
            // Without an Achievements instance the report is skipped, but the node still finishes.
            if (Achievements.HasInstance)
            {
                Achievements.Instance.TryReportAchievement(this.achievementId);
            }
        }
    }
}
