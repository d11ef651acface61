/// <summary>
/// A Facebook friend as a row of the friend pickers; Key is the friend's Facebook id.
/// </summary>
public class Friend
{
    public FacebookActions.FriendInfo UserInfo;
    public string Key;
}
