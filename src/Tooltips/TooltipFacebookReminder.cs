using Assets.Scripts.Core;

namespace Tooltips
{
    /// <summary>
    /// Reminds a player who is not logged into Facebook of the login reward: from the settings'
    /// level on, every few levels, up to the settings' number of times (each closing of the popup
    /// counts one).
    /// </summary>
    public class TooltipFacebookReminder : Tooltip
    {
        public override bool IsReady()
        {
            GameSettings settings = ResourceManager.GetGameSettings();
            ProgressData progress = MonoSingleton<StorageController>.Instance.Progress;
            int level = MonoSingleton<GameController>.Instance.GetMatch3Level(levelInfo.match3TypeKey, levelInfo.match3Type);
            return !FacebookActions.IsFacebookLoggedIn()
                && level >= settings.facebook_reminder_min_level
                && level - progress.LastLevelWithFacebookReminder >= settings.levels_between_facebook_reminder
                && progress.FacebookReminderAttemtsCount < settings.max_display_attempts_facebook_reminder;
        }

        public override void Show()
        {
            MonoSingleton<UIMainController>.Instance.GetWindow<UIFacebookloginPopUp>(windowId).OpenWindowWithShowButton();
        }
    }
}
