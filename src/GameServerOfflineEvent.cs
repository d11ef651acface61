/*
 * Records player events for later upload. Each GameServerOfflineEvent snapshots the player's
 * level, currencies, boosters and lives from the controllers when it is built, and gives
 * DataContract serialization its type as an upper-case string. GameServerOfflineEventsPack queues
 * events under one session id, tracks which were sent through each event's Status, and also serves
 * as request credentials for that session. OfflineEventsPackDTO wraps an event list with a send
 * time and version numbers for upload.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Assets.Scripts.Core;
using UnityEngine;

#region GameServerOfflineEvent

/// <summary>
/// User Actions:
/// CONNECT – When turning on the app.
/// LOGIN – When the session ID is updated.
/// SET_LEVEL – When entering other level.
/// DISCONNECT – When exiting the app or to the background.
/// SEND_TRANSACTION – When a premium purchase is made.
/// TRANSACTION_RESULT – After the payment is completed.
/// PROGRESS_START – When the player began to complete a new progress.
/// PROGRESS_FINISH – When the progress is completed.
/// PRODUCT_MOVEMENTS - Event collect added materials, keys, coins, lives after a certain action.
/// </summary>
[DataContract]
[Serializable]
public class GameServerOfflineEvent
{
    /// <summary>
    /// DataContract serialization writes only DataMember members, so the wire form carries this
    /// string rather than eventType, and Status is never written. Reading and writing are exact
    /// inverses over the ten supported values.
    /// </summary>
    [DataMember(Name = "type")] public string type
    {
        get
        {
            switch (eventType)
            {
                case GameServerOfflineEventType.Connect: return "CONNECT";
                case GameServerOfflineEventType.Login: return "LOGIN";
                case GameServerOfflineEventType.SetLevel: return "SET_LEVEL";
                case GameServerOfflineEventType.Disconnect: return "DISCONNECT";
                case GameServerOfflineEventType.SendTransaction: return "SEND_TRANSACTION";
                case GameServerOfflineEventType.TransactionResult: return "TRANSACTION_RESULT";
                case GameServerOfflineEventType.ProgressStart: return "PROGRESS_START";
                case GameServerOfflineEventType.ProgressFinish: return "PROGRESS_FINISH";
                case GameServerOfflineEventType.ProductMovements: return "PRODUCT_MOVEMENTS";
                case GameServerOfflineEventType.UserProfile: return "USER_PROFILE";
                // An eventType outside the ten cases makes reading type, and so serializing the
                // event, throw.
                default: throw new NotSupportedException("Not supported event type " + eventType);
            }
        }
        set
        {
            switch (value)
            {
                case "CONNECT": eventType = GameServerOfflineEventType.Connect; break;
                case "LOGIN": eventType = GameServerOfflineEventType.Login; break;
                case "SET_LEVEL": eventType = GameServerOfflineEventType.SetLevel; break;
                case "DISCONNECT": eventType = GameServerOfflineEventType.Disconnect; break;
                case "SEND_TRANSACTION": eventType = GameServerOfflineEventType.SendTransaction; break;
                case "TRANSACTION_RESULT": eventType = GameServerOfflineEventType.TransactionResult; break;
                case "PROGRESS_START": eventType = GameServerOfflineEventType.ProgressStart; break;
                case "PROGRESS_FINISH": eventType = GameServerOfflineEventType.ProgressFinish; break;
                case "PRODUCT_MOVEMENTS": eventType = GameServerOfflineEventType.ProductMovements; break;
                case "USER_PROFILE": eventType = GameServerOfflineEventType.UserProfile; break;
                // An unknown or differently cased string throws here during deserialization
                // instead of leaving a default type.
                default: throw new NotSupportedException("Not supported event type " + value);
            }
        }
    }
    public GameServerOfflineEventType eventType;

    public GameServerOfflineEventStatus Status { get; set; }

    [DataMember(Name = "level")] public int level;
    [DataMember(Name = "secondary_level")] public int secondary_level;

    [DataMember(Name = "coins")] public int coins;
    [DataMember(Name = "keys")] public int keys;
    [DataMember(Name = "materials")] public int materials;
    [DataMember(Name = "booster_hammer")] public int booster_hammer;
    [DataMember(Name = "booster_two_bombs")] public int booster_two_bombs;
    [DataMember(Name = "booster_lightning")] public int booster_lightning;
    [DataMember(Name = "booster_dynamite_and_lightning")] public int booster_dynamite_and_lightning;
    [DataMember(Name = "lives")] public int lives;

    [DataMember(Name = "time")] public long time;
    [DataMember(Name = "online")] public bool online;

    [DataMember(Name = "rest")] public Dictionary<string, object> rest;

    /// <summary>
    /// Sets nothing, so a deserializer can fill the fields afterwards.
    /// </summary>
    public GameServerOfflineEvent()
    {
    }

    public GameServerOfflineEvent(GameServerOfflineEventType pEventType, bool isOnlineEvent, long customTime = 0, Dictionary<string, object> pRest = null)
    {
        // Without a GameController instance nothing is captured: eventType, all counters and time
        // keep their defaults, and the isOnlineEvent and pRest arguments are dropped as well.
        if (MonoSingleton<GameController>.HasInstance)
        {
            eventType = pEventType;

            level = MonoSingleton<GameController>.Instance.GetMatch3Level();

            // secondary_level stays 0 until some area is unlocked; after that it holds the level
            // of the "Materials" additional match-3 track.
            secondary_level = MonoSingleton<GameController>.Instance.IsAnyAreaUnlocked() ? MonoSingleton<GameController>.Instance.GetMatch3Level("Materials", Match3Engine.Match3Type.Additional) : 0;

            // keys comes from Progress.Stars and lives from Progress.Hearts, so the wire names
            // differ from the storage names.
            keys = MonoSingleton<StorageController>.Instance.Progress.Stars;
            coins = MonoSingleton<StorageController>.Instance.Progress.Coins;
            lives = MonoSingleton<StorageController>.Instance.Progress.Hearts;
            materials = MonoSingleton<StorageController>.Instance.Progress.Materials;
            booster_hammer = MonoSingleton<StorageController>.Instance.Progress.GetBooster(BoosterType.Hammer);
            booster_two_bombs = MonoSingleton<StorageController>.Instance.Progress.GetBooster(BoosterType.TwoBombs);
            booster_lightning = MonoSingleton<StorageController>.Instance.Progress.GetBooster(BoosterType.Lightning);
            booster_dynamite_and_lightning = MonoSingleton<StorageController>.Instance.Progress.GetBooster(BoosterType.DynamiteAndLightning);

            // A customTime of 0 means the current time in milliseconds, so an explicit time of 0
            // cannot be recorded; any other value is kept unchanged.
            time = customTime == 0 ? DateTimeUtils.GetCurrentTimeInMs() : customTime;

            online = isOnlineEvent;

            rest = pRest;
        }
    }
}
#endregion

#region GameServerOfflineEventsPack

[DataContract]
[Serializable]
public class GameServerOfflineEventsPack : IGameServerCredentials
{
    [DataMember(Name = "sid")] private string _sessionId;
    [DataMember(Name = "list")] private List<GameServerOfflineEvent> _list = new List<GameServerOfflineEvent>();

    public GameServerOfflineEventsPack()
    {
    }

    public GameServerOfflineEventsPack(string sessionId)
    {
        _sessionId = sessionId;
    }

    public string SessionId
    {
        get => _sessionId;
        set => _sessionId = value;
    }

    public List<GameServerOfflineEvent> List => _list;

    public bool IsEmpty => _list.Count == 0;

    /// <summary>
    /// The snapshot is taken at call time, so the counters reflect the moment of AddEvent, not the
    /// moment of sending.
    /// </summary>
    public void AddEvent(GameServerOfflineEventType type, bool isOnlineEvent, long customTime = 0, Dictionary<string, object> rest = null)
    {
        var newEvent = new GameServerOfflineEvent(type, isOnlineEvent, customTime, rest);
        _list.Add(newEvent);
    }

    /// <summary>
    /// Returns every Sent event to Waiting so it counts as unsent again; events in other states are
    /// left alone.
    /// </summary>
    public void ResetSentEvents()
    {
        _list.ForEach(x =>
        {
            if (x.Status == GameServerOfflineEventStatus.Sent)
            {
                x.Status = GameServerOfflineEventStatus.Waiting;
            }
        });
    }

    /// <summary>
    /// Drops only Sent events; Waiting ones stay queued in their original order.
    /// </summary>
    public void RemoveSentEvents()
    {
        _list.RemoveAll(x => x.Status == GameServerOfflineEventStatus.Sent);
    }

    /// <summary>
    /// A session id counts only when it is non-empty and not the literal "UNAUTH"; any other auth
    /// type throws NotImplementedException.
    /// </summary>
    public bool IsAuthorized(GameServerAuthType authType)
    {
        if (authType == GameServerAuthType.Session)
        {
            return !string.IsNullOrEmpty(_sessionId) && !"UNAUTH".Equals(_sessionId);
        }

        throw new NotImplementedException("Auth not implemented");
    }

    /// <summary>
    /// Builds the Authorization header value that GameServerAPI sends, without checking
    /// IsAuthorized, so a null or "UNAUTH" id still yields a header; a null id gives "Session ".
    /// </summary>
    public string GetAuthorizationString(GameServerAuthType authType)
    {
        if (authType == GameServerAuthType.Session)
        {
            return "Session " + _sessionId;
        }

        throw new NotImplementedException("Auth not implemented");
    }
}

/// <summary>
/// Upload envelope. actions refers to the same list object that is passed in, so later changes to
/// that list show up in the DTO; time is taken at construction.
/// </summary>
[DataContract]
public class OfflineEventsPackDTO
{
    [DataMember(Name = "actions")] public List<GameServerOfflineEvent> actions;
    [DataMember(Name = "time")] public long time;
    [DataMember(Name = "version")] public int version;
    [DataMember(Name = "build_version")] public int build_version;

    public OfflineEventsPackDTO(List<GameServerOfflineEvent> list)
    {
        actions = list;
        time = DateTimeUtils.GetCurrentTimeInMs();
        // This format number is fixed for every envelope, while build_version comes from the
        // general settings.
        version = 3;
        build_version = ResourceManager.GetGeneralSettings().GetBuildNumber();
    }
}

#endregion

#region GameServerOfflineActive

/// <summary>
/// Plain serializable container of several event packs plus a separate BreakSid and BreakEvent; it
/// has no behaviour of its own.
/// </summary>
[Serializable]
public class SessionsDTO
{
    public List<GameServerOfflineEventsPack> Packs;
    public string BreakSid;
    public GameServerOfflineEvent BreakEvent;
}

/// <summary>
/// Holds a single session string from a reply.
/// </summary>
[Serializable]
public class TrackOfflineEventResponseDTO
{
    public string session;
}
#endregion
