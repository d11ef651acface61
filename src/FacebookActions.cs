using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The game's side of Facebook: login and logout, the friends lists, invites and the player's
/// profile. Results come back through the static events and callbacks below, also when the login
/// fails or the SDK answers with an error.
/// </summary>
public static class FacebookActions
{
    public enum FbLoginRewardedType
    {
        None,
        RewardedCoins
    }

    [Serializable]
    public class FriendInfo
    {
        [SerializeField] private string id;
        [SerializeField] private string name;
        [SerializeField] private string pictureUrl;

        public FriendInfo(string id, string name, string pictureUrl)
        {
            this.id = id;
            this.name = name;
            this.pictureUrl = pictureUrl;
        }

        public string Id { get { return id; } }

        public string Name { get { return name; } }

        public string PictureUrl { get { return pictureUrl; } }
    }

    /// <summary>
    /// The logged-in player's Facebook profile; Age is 0 when Facebook gave no birthday.
    /// </summary>
    public class UserInfo
    {
        public string Id;
        public string FullName;
        public string Email;
        public string Gender;
        public int Age;
    }

    private static readonly List<string> READ_PERMISSIONS = new List<string> { "public_profile", "email", "user_friends" };
    private const string FRIENDS_PERMISSION = "user_friends";
    private const string FRIENDS_QUERY = "/me/friends?fields=id,name,picture.width(128).height(128)&limit=5000";
    private const string INVITABLE_FRIENDS_QUERY = "/me/invitable_friends?fields=id,name,picture.width(128).height(128)&limit=5000";
    private const string PROFILE_QUERY = "/me?fields=id,name,email,gender,birthday";
    private const string APP_REQUESTS_QUERY = "/me/apprequests?fields=from";
    private const string INVITER_KEY = "Facebook.InviterId";
    private const string INVITE_MESSAGE_KEY = "Facebook.InviteMessage";
    private const string INVITE_POPUP_NAME = "InviteFriendsPopUp";

    private static List<FriendInfo> s_Friends;

    /// <summary>
    /// Runs once, after the next login attempt, with its result; set by the rewarded login.
    /// </summary>
    private static Action<bool> s_InternalFbCallBack;

    public static event Action<bool> OnFbLogin;

    public static event Action OnFbLogout;

    /// <summary>
    /// Called once the game server has logged in again with the new Facebook account.
    /// </summary>
    public static Action OnGetLoginFromServerWithFacebookCallback;

    /// <summary>
    /// Raised with the friends who play the game, or null when they could not be read.
    /// </summary>
    public static Action<List<FriendInfo>> OnFacebookFriendsReady;

    /// <summary>
    /// Raised with the friends who can be invited, or null when they could not be read.
    /// </summary>
    public static Action<List<FriendInfo>> OnFacebookInvitableFriendsReady;

    public static UserInfo User { get; private set; }

    public static void InitFbSdk()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            return;
        }

        FB.Init(() =>
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                Debug.Log("Failed to initialize the Facebook SDK");
            }
        }, isGameShown =>
        {
            // The game pauses while Facebook covers it.
            Time.timeScale = isGameShown ? 1f : 0f;
        });
    }

    public static bool IsFacebookLoggedIn()
    {
        return FB.IsInitialized && FB.IsLoggedIn && AccessToken.CurrentAccessToken != null;
    }

    public static string GetUserId()
    {
        return IsFacebookLoggedIn() ? AccessToken.CurrentAccessToken.UserId : null;
    }

    public static string GetAccessToken()
    {
        return IsFacebookLoggedIn() ? AccessToken.CurrentAccessToken.TokenString : null;
    }

    /// <summary>
    /// Logs in only when the device is online; otherwise the attempt ends at once with
    /// OnFbLogin(false). A rewarded login grants the Facebook coins once per player.
    /// </summary>
    public static void LoginToFbWithInternetChecking(FbLoginRewardedType rewardedType = FbLoginRewardedType.None)
    {
        if (rewardedType == FbLoginRewardedType.RewardedCoins)
        {
            s_InternalFbCallBack = success =>
            {
                if (success)
                {
                    MonoSingleton<GameController>.Instance.TryAddRewardFBCoins(ResourceManager.GetGameSettings().facebook_login_reward_coins);
                }
            };
        }

        NetworkUtilities.CheckInternetConnection(isOnline =>
        {
            if (isOnline)
            {
                LoginToFb();
            }
            else
            {
                OnLoginResult(false);
            }
        });
    }

    public static void ClearInternalFbCallBack()
    {
        s_InternalFbCallBack = null;
    }

    /// <summary>
    /// The login reminder was shown and closed: one more display attempt is counted at the
    /// current level.
    /// </summary>
    public static void CallFbReminderCb()
    {
        ProgressData progress = MonoSingleton<StorageController>.Instance.Progress;
        progress.FacebookReminderAttemtsCount++;
        progress.LastLevelWithFacebookReminder = MonoSingleton<GameController>.Instance.GetMatch3Level();
    }

    public static void FacebookLogout()
    {
        FB.LogOut();
        s_Friends = null;
        User = null;
        EventHelper.SafeCall(OnFbLogout);
        GameServer.Instance.UpdateAccountData();
    }

    public static void FacebookGetFriendsList()
    {
        RequestFriends(FRIENDS_QUERY, list =>
        {
            s_Friends = list;
            EventHelper.SafeCall(OnFacebookFriendsReady, list);
        });
    }

    public static void FacebookGetInvitableFriends()
    {
        RequestFriends(INVITABLE_FRIENDS_QUERY, list => EventHelper.SafeCall(OnFacebookInvitableFriendsReady, list));
    }

    /// <summary>
    /// The number of friends read by the last FacebookGetFriendsList, 0 before that.
    /// </summary>
    public static int GetFacebookFriendsCount()
    {
        return s_Friends == null ? 0 : s_Friends.Count;
    }

    /// <summary>
    /// The friend whose invite brought the player into the game, or null.
    /// </summary>
    public static string GetFBInviterId()
    {
        return PlayerPrefs.HasKey(INVITER_KEY) ? PlayerPrefs.GetString(INVITER_KEY) : null;
    }

    /// <summary>
    /// Reads the player's Facebook profile into User and reports it to the backoffice.
    /// </summary>
    public static void SendUserProfile()
    {
        if (!IsFacebookLoggedIn())
        {
            return;
        }

        FB.API(PROFILE_QUERY, HttpMethod.GET, result =>
        {
            if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
            {
                Debug.LogWarning("Facebook profile: " + result.Error);
                return;
            }

            JSONNode json = JSON.Parse(result.RawResult);
            User = new UserInfo
            {
                Id = json["id"],
                FullName = json["name"],
                Email = json["email"],
                Gender = json["gender"],
                Age = GetAge(json["birthday"])
            };

            MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.UserProfile(User.Id, 2);
        });
    }

    /// <summary>
    /// Opens the friend picker when logged in; otherwise logs in first and opens it on success.
    /// </summary>
    public static void TryOpenInviteFriends()
    {
        if (IsFacebookLoggedIn())
        {
            OpenInviteFriendsPopup();
            return;
        }

        s_InternalFbCallBack = success =>
        {
            if (success)
            {
                OpenInviteFriendsPopup();
            }
        };
        NetworkUtilities.CheckInternetConnection(isOnline =>
        {
            if (isOnline)
            {
                LoginToFb();
            }
            else
            {
                OnLoginResult(false);
            }
        });
    }

    public static void InviteFriends(List<string> friendIds, FacebookDelegate<IAppRequestResult> callback)
    {
        FB.AppRequest(Language.Get(INVITE_MESSAGE_KEY, "Facebook"), friendIds, null, null, null, "invite", string.Empty, callback);
    }

    /// <summary>
    /// Answers whether the friends permission is granted. When it is not, the permission is asked
    /// for after the answer, and a grant reads the invitable friends again.
    /// </summary>
    public static void CheckPermissions(Action<bool> callback)
    {
        bool granted = IsFacebookLoggedIn() && HasPermission(FRIENDS_PERMISSION);
        EventHelper.SafeCall(callback, granted);
        if (granted)
        {
            return;
        }

        FB.LogInWithReadPermissions(new List<string> { FRIENDS_PERMISSION }, result =>
        {
            if (IsFacebookLoggedIn() && HasPermission(FRIENDS_PERMISSION))
            {
                FacebookGetInvitableFriends();
            }
        });
    }

    private static void LoginToFb()
    {
        FB.LogInWithReadPermissions(READ_PERMISSIONS, result =>
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("Facebook login: " + (result.Cancelled ? "cancelled" : result.Error));
            }
            OnLoginResult(IsFacebookLoggedIn());
        });
    }

    /// <summary>
    /// A successful login links the Facebook account on the game server and remembers who
    /// invited the player; every attempt ends with OnFbLogin.
    /// </summary>
    private static void OnLoginResult(bool success)
    {
        if (success)
        {
            GameServer.Instance.UpdateAccountData(() => EventHelper.SafeCall(OnGetLoginFromServerWithFacebookCallback));
            ReadInviter();
        }

        Action<bool> internalCallBack = s_InternalFbCallBack;
        s_InternalFbCallBack = null;
        EventHelper.SafeCall(internalCallBack, success);

        EventHelper.SafeCall(OnFbLogin, success);
    }

    private static void OpenInviteFriendsPopup()
    {
        MonoSingleton<UIMainController>.Instance.GetWindow<UIInviteFriendsPopUp>(INVITE_POPUP_NAME).OpenWindow();
    }

    /// <summary>
    /// The sender of the oldest app request is taken as the inviter, once.
    /// </summary>
    private static void ReadInviter()
    {
        if (PlayerPrefs.HasKey(INVITER_KEY))
        {
            return;
        }

        FB.API(APP_REQUESTS_QUERY, HttpMethod.GET, result =>
        {
            if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
            {
                return;
            }

            JSONArray requests = JSON.Parse(result.RawResult)["data"].AsArray;
            if (requests != null && requests.Count > 0)
            {
                string inviterId = requests[requests.Count - 1]["from"]["id"];
                if (!string.IsNullOrEmpty(inviterId))
                {
                    PlayerPrefs.SetString(INVITER_KEY, inviterId);
                    PlayerPrefs.Save();
                }
            }
        });
    }

    /// <summary>
    /// Calls back with the friends of a Graph query, or with null when the player is not logged
    /// in or the query failed.
    /// </summary>
    private static void RequestFriends(string query, Action<List<FriendInfo>> callback)
    {
        if (!IsFacebookLoggedIn())
        {
            callback(null);
            return;
        }

        FB.API(query, HttpMethod.GET, result =>
        {
            if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
            {
                Debug.LogWarning("Facebook friends: " + result.Error);
                callback(null);
                return;
            }

            List<FriendInfo> list = new List<FriendInfo>();
            JSONArray data = JSON.Parse(result.RawResult)["data"].AsArray;
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    JSONNode friend = data[i];
                    list.Add(new FriendInfo(friend["id"], friend["name"], friend["picture"]["data"]["url"]));
                }
            }
            callback(list);
        });
    }

    private static bool HasPermission(string permission)
    {
        foreach (string granted in AccessToken.CurrentAccessToken.Permissions)
        {
            if (granted == permission)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Full years since a Facebook birthday (MM/DD/YYYY); 0 when there is none or it has no year.
    /// </summary>
    private static int GetAge(string birthday)
    {
        DateTime date;
        if (string.IsNullOrEmpty(birthday)
            || !DateTime.TryParseExact(birthday, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
        {
            return 0;
        }

        DateTime today = DateTime.Today;
        int age = today.Year - date.Year;
        if (date > today.AddYears(-age))
        {
            age--;
        }
        return age;
    }
}
