using System;
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Lives between Facebook friends: asking for lives, sending them, and the inbox of requests and
/// gifts the game server keeps for the player. Each exchange is a Facebook app request to the
/// friends followed by a record on the game server. The server's replies carry their list as a
/// JSON string in "data".
/// </summary>
public class MessagesManager : SimpleMonoSingleton<MessagesManager>
{
    private const string REQUESTS_LIST_PATH = "requests.list";
    private const string REQUESTS_ASK_PATH = "requests.ask";
    private const string REQUESTS_CLOSE_PATH = "requests.close";
    private const string GIFTS_SEND_PATH = "gifts.send";
    private const string GIFTS_ACCEPT_PATH = "gifts.accept";

    private const string ASK_LIVES_MESSAGE_KEY = "LivesInbox.AskLivesMessage";
    private const string SEND_LIVES_MESSAGE_KEY = "LivesInbox.SendLivesMessage";

    /// <summary>
    /// Called with (error, requests) when the inbox was read.
    /// </summary>
    public Action<bool, List<RequestInfo>> OnRequestsReady;

    /// <summary>
    /// Called with the number of requests and gifts waiting for the player; it starts with the
    /// manager's own handler, which keeps MessagesCount and shows the number on the game screen.
    /// </summary>
    public Action<int> UpdateMessagesCount;

    /// <summary>
    /// Requests and gifts waiting for the player, as last counted.
    /// </summary>
    public int MessagesCount { get; private set; }

    private void Awake()
    {
        UpdateMessagesCount = ShowMessagesCount;
    }

    /// <summary>
    /// Starts a session: the count is read again, from the inbox when logged into Facebook and
    /// from the game's own gifts otherwise.
    /// </summary>
    public void Init()
    {
        OnRequestsReady = null;
        MessagesCount = 0;

        if (FacebookActions.IsFacebookLoggedIn())
        {
            StartMessagesReceiver();
        }
        else
        {
            EventHelper.SafeCall(UpdateMessagesCount, MonoSingleton<RequestsManager>.Instance.requests.Count);
        }
    }

    /// <summary>
    /// Reads the inbox from the game server and hands it to OnRequestsReady. Nothing is read
    /// without a Facebook login.
    /// </summary>
    public void StartMessagesReceiver()
    {
        if (!FacebookActions.IsFacebookLoggedIn())
        {
            return;
        }

        GameServer.Instance.SendFBRequest(REQUESTS_LIST_PATH, new JSONObject(JSONObject.Type.OBJECT), GameServerResponseDataType.JSONClass, response =>
        {
            if (response.Status != GameServerResponseStatus.Ok)
            {
                EventHelper.SafeCall(OnRequestsReady, true, new List<RequestInfo>());
                return;
            }

            List<RequestInfo> requests = ParseRequests(response.data);
            EventHelper.SafeCall(UpdateMessagesCount, requests.Count + MonoSingleton<RequestsManager>.Instance.requests.Count);
            EventHelper.SafeCall(OnRequestsReady, false, requests);
        });
    }

    public void AskLives(List<string> friendIds, Action<bool> callback)
    {
        SendAppRequest(friendIds, ASK_LIVES_MESSAGE_KEY, "ask_lives", REQUESTS_ASK_PATH, null, callback);
    }

    /// <summary>
    /// Sends one life to each friend; isAnswer marks lives sent back for their requests.
    /// </summary>
    public void SendLives(List<string> friendIds, bool isAnswer, Action<bool> callback)
    {
        JSONObject extra = new JSONObject(JSONObject.Type.OBJECT);
        extra.AddField("answer", isAnswer);
        SendAppRequest(friendIds, SEND_LIVES_MESSAGE_KEY, "send_lives", GIFTS_SEND_PATH, extra, callback);
    }

    /// <summary>
    /// Takes the life a friend sent. The callback gets the server's reply and an error text, which
    /// is empty when the gift was accepted.
    /// </summary>
    public void AcceptGift(string senderId, Action<string, string> callback)
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        json.AddFieldEscaped("from", senderId);

        if (!SendToServer(GIFTS_ACCEPT_PATH, json, response =>
            {
                string error = response.Status == GameServerResponseStatus.Ok
                    ? string.Empty
                    : (string.IsNullOrEmpty(response.gameErrorMessage) ? response.RawStatus : response.gameErrorMessage);
                EventHelper.SafeCall(callback, response.data, error);
            }))
        {
            EventHelper.SafeCall(callback, (string) null, "not logged in");
        }
    }

    /// <summary>
    /// Removes the answered requests of these friends from the inbox on the server.
    /// </summary>
    public void CloseRequest(List<string> friendIds)
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        json.AddField("from", ToJsonArray(friendIds));
        SendToServer(REQUESTS_CLOSE_PATH, json, null);
    }

    /// <summary>
    /// Shows the number of waiting requests and gifts on the hearts badge of the game screen.
    /// </summary>
    private void ShowMessagesCount(int count)
    {
        MessagesCount = count;

        if (!MonoSingleton<UIMainController>.HasInstance)
        {
            return;
        }

        UIMainController ui = MonoSingleton<UIMainController>.Instance;
        if (ui.HasWindow("GameUI"))
        {
            ui.GetWindow<UIGameWindow>("GameUI").notificationsPanel.UpdateHeartsNotifications(count);
        }
    }

    /// <summary>
    /// Facebook first, then the game server; the callback gets true only when both took it.
    /// </summary>
    private void SendAppRequest(List<string> friendIds, string messageKey, string data, string path, JSONObject extra, Action<bool> callback)
    {
        if (friendIds == null || friendIds.Count == 0 || !FacebookActions.IsFacebookLoggedIn())
        {
            EventHelper.SafeCall(callback, false);
            return;
        }

        FB.AppRequest(Language.Get(messageKey, "Facebook"), friendIds, null, null, null, data, string.Empty, result =>
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("Facebook request " + data + ": " + (result.Cancelled ? "cancelled" : result.Error));
                EventHelper.SafeCall(callback, false);
                return;
            }

            JSONObject json = extra ?? new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("to", ToJsonArray(friendIds));
            if (!SendToServer(path, json, response => EventHelper.SafeCall(callback, response.Status == GameServerResponseStatus.Ok)))
            {
                EventHelper.SafeCall(callback, false);
            }
        });
    }

    /// <summary>
    /// False when the request cannot go out, because the player has neither a session nor a
    /// Facebook login.
    /// </summary>
    private bool SendToServer(string path, JSONObject json, Action<GameServerResponse> callback)
    {
        if (!FacebookActions.IsFacebookLoggedIn() && !GameServer.Instance.GetAccount().IsAuthorized(GameServerAuthType.Session))
        {
            return false;
        }

        GameServer.Instance.SendFBRequest(path, json, GameServerResponseDataType.JSONClass, callback);
        return true;
    }

    /// <summary>
    /// Reads [{"type":"gift"|"request","sender":{"id","name","picture"}},...].
    /// </summary>
    private static List<RequestInfo> ParseRequests(string data)
    {
        List<RequestInfo> requests = new List<RequestInfo>();
        if (string.IsNullOrEmpty(data))
        {
            return requests;
        }

        JSONArray list = JSON.Parse(data).AsArray;
        if (list == null)
        {
            return requests;
        }

        for (int i = 0; i < list.Count; i++)
        {
            JSONNode item = list[i];
            JSONNode sender = item["sender"];
            RequestInfo.RequestType type = item["type"].Value == "gift" ? RequestInfo.RequestType.Gift : RequestInfo.RequestType.Request;
            requests.Add(new RequestInfo(type, new FacebookActions.FriendInfo(sender["id"], sender["name"], sender["picture"])));
        }
        return requests;
    }

    private static JSONObject ToJsonArray(List<string> ids)
    {
        JSONObject array = new JSONObject(JSONObject.Type.ARRAY);
        foreach (string id in ids)
        {
            array.Add(id);
        }
        return array;
    }
}
