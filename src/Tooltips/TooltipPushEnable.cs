namespace Tooltips
{
    /// <summary>
    /// Tells the player about push notifications once they pass the level; it is shown only while
    /// the player has made no choice about push.
    /// </summary>
    public class TooltipPushEnable : Tooltip
    {
        public override bool IsReady()
        {
            return !GameController.HasPush && base.IsReady();
        }

        public override void Show()
        {
            MonoSingleton<GameController>.Instance.EnablePushNotifications();
            base.Show();
        }
    }
}
