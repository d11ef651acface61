/// <summary>
/// Push notification setup: applies the player's push choice (GameController.PushEnabled).
/// </summary>
public class DevToDevIntegration : MonoSingleton<DevToDevIntegration>
{
    public void InitPush()
    {
        MonoSingleton<GameController>.Instance.Notifications.SetPushEnabled(GameController.PushEnabled);
    }
}
