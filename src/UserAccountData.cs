using UnityEngine;

/// <summary>
/// The sign-in services the player is connected to, as sent with a login. A service that is not
/// signed in is null.
/// </summary>
public class UserAccountData
{
    public UserAccountData()
    {
        UpdateServicesData();
    }

    public string FBUserId { get; private set; }

    public string FBToken { get; private set; }

    public string GooglePlayId { get; private set; }

    public string GameCenterId { get; private set; }

    /// <summary>
    /// Reads the current state of every service again.
    /// </summary>
    public void UpdateServicesData()
    {
        bool fbLoggedIn = FacebookActions.IsFacebookLoggedIn();
        FBUserId = fbLoggedIn ? FacebookActions.GetUserId() : null;
        FBToken = fbLoggedIn ? FacebookActions.GetAccessToken() : null;

        bool socialSignedIn = Social.Active.localUser.authenticated;
        GooglePlayId = socialSignedIn && Application.platform == RuntimePlatform.Android ? Social.Active.localUser.id : null;
        GameCenterId = socialSignedIn && Application.platform == RuntimePlatform.IPhonePlayer ? Social.Active.localUser.id : null;
    }

    /// <summary>
    /// True when a service was signed in, out or switched to another user since this data was
    /// taken.
    /// </summary>
    public bool IsChanged(UserAccountData other)
    {
        return FBUserId != other.FBUserId
               || GooglePlayId != other.GooglePlayId
               || GameCenterId != other.GameCenterId;
    }
}
