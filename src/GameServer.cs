using System;
using System.Collections.Generic;
#if UNITY_IPHONE
using UnityEngine.iOS;
#endif
using UnityEngine;
using UnityEngine.Networking;


public partial class GameServer
{
    private static GameServer _instance;
    private UserAccountData _accountData;
    private GameServerAccount _currentAccount;
    private GameServerAccount _conflictAccount;
    private SavesConflictResolver _conflictResolver = new SavesConflictResolver();
    private List<string> _ABTestGroupIds = new List<string>();

    private bool _isOnline;

    private GameServer()
    {
        string lastGameId = GlobalStorageController.Instance.LocalStorage.GetGameId() ?? String.Empty;
        string lastGameToken = GlobalStorageController.Instance.LocalStorage.GetGameToken() ?? String.Empty;
        _accountData = new UserAccountData();
        _currentAccount = new GameServerAccount(lastGameId, lastGameToken, null);
        NextCheckTime = float.MaxValue;

    }

    public static GameServer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameServer();
                _instance.StartUpdater();
            }
            return _instance;
        }
    }

    public List<string> GetABTestGroupIds()
    {
        return _ABTestGroupIds;
    }

    GameServerAPI API
    {
        get { return GameServerAPI.Instance; }
    }

    public string GetActualId
    {
        get { return _currentAccount.Id; }
    }

    public int AutoCheckerInterval { get; private set; }

    public float NextCheckTime { get; private set; }

    public bool IsAutoCheckerEnabled
    {
        get { return AutoCheckerInterval > 0; }
    }

    public bool IsOnline()
    {
        return _isOnline;
    }

    public event Action<LoginResponse> OnLogin;

    #region General

    //starts process of syncronize account
    public void UpdateAccountData(Action callback = null)
    {
        //If account is lingking right now - just do nothing, user will received account info with first-login either server is ready for new data
        if (_currentAccount.LinkingState == AccountLinkingState.Linking) return;

        UserAccountData newData = new UserAccountData();
        bool isDataChanged = _accountData.IsChanged(newData);
        if (isDataChanged)
        {
            _accountData = newData;
            _currentAccount.Unlink();
            Login(() => { EventHelper.SafeCall(callback); });
        }
        else
        {
            EventHelper.SafeCall(callback);
        }
    }

    public void LoadSave(GameServerAccount account, Action<SaveResponce> callback)
    {
        GameServerPostRequest<string, SaveResponce> request = new GameServerPostRequest<string, SaveResponce>()
        {
            path = "state.load",
            callback = delegate(SaveResponce x) { OnLoadSave(x, callback); }
        };

        API.Post<string, SaveResponce>(request, account, GameServerAuthType.Session);
    }

    /// <summary>
    /// Sends serialized data to server and on response updates Account SaveState.
    /// </summary>
    /// <param name="data">user saves for upload</param>
    public void UploadSave(SaveUserData data)
    {
        UploadSave(_currentAccount, data);
    }

    /// <summary>
    /// send backup data from local device to server
    /// </summary>
    /// <param name="account">account to update</param>
    /// <param name="data">user save data</param>
    public void UploadSavePublic(GameServerAccount account, SaveUserData data)
    {
        UploadSave(account, data);
    }


    public void LinkService(GameServerAccount conflictAccount, string reason)
    {
        _conflictAccount = null;
        LinkService(reason);
    }

    public void ChangeAccount(GameServerAccount newAccount)
    {
        _currentAccount = newAccount;
        GlobalStorageController.Instance.LocalStorage.SaveGameId(_currentAccount.Id);
        GlobalStorageController.Instance.LocalStorage.SaveGameToken(_currentAccount.Token);
        _conflictAccount = null;
    }

    public void CheckServer()
    {
        if (!_currentAccount.IsAuthorized(GameServerAuthType.Session))
        {
            if (IsAutoCheckerEnabled)
            {
                NextCheckTime = Time.time + AutoCheckerInterval;
            }
            return;
        }

        GameServerPostRequest<string, CheckResponce> request = new GameServerPostRequest<string, CheckResponce>()
        {
            path = "state.check",
            callback = OnCheckServer,
            postData = null
        };

        JSONObject json = new JSONObject();
        json.AddField("isMobile", "true");

        request.postData = json.ToString();

        NextCheckTime = float.MaxValue;

        API.Post<string, CheckResponce>(request, _currentAccount, GameServerAuthType.Session);
    }

    public void EnableAutoChecker(int interval = 20)
    {
        AutoCheckerInterval = interval;
        CheckServer();
    }

    public void DisableAutoChecker()
    {
        AutoCheckerInterval = 0;
        NextCheckTime = float.MaxValue;
    }

    public void DelayedCheck(float time)
    {
        NextCheckTime = Time.time + time;
    }
    #endregion


    #region FB features

    [Obsolete("REMOVE IT AT NEXT UPDATE")]
    public GameServerAccount GetAccount()
    {
        return _currentAccount;
    }

    public void SendFBRequest(string path, JSONObject json, GameServerResponseDataType respDataType = GameServerResponseDataType.JSONClass,
        Action<GameServerResponse> callback = null)
    {

        GameServerAuthType authType = GameServerAuthType.Session;
        if (!_currentAccount.IsAuthorized(GameServerAuthType.Session))
        {
            if (_currentAccount.IsAuthorized(GameServerAuthType.Facebook))
            {
                authType = GameServerAuthType.Facebook;
            }
            else
            {
                return;
            }
        }

        GameServerPostRequest<string, GameServerResponse> request = new GameServerPostRequest<string, GameServerResponse>()
        {
            path = path,
            callback = delegate (GameServerResponse x)
            {
                OnSendFBRequest(path, x, callback);
            }
        };

        request.postData = json.ToString();

        API.Post<string, GameServerResponse>(request, _currentAccount, authType);
    }


    public void ScheduleFBNotification(string key, int timeInSeconds = 0)
    {
        SendFBRequest("notifications.enqueue", GetFBNotificationPostData(key, timeInSeconds));
    }

    #endregion

    #region IAP

    public void ValidatePurchase(DepositDTO depositData, Action<ValidationResult> onValidateCallback)
    {
        GameServerPostRequest<string, ValidationResponse> request = new GameServerPostRequest<string, ValidationResponse>()
        {
            path = "track.deposit",
            postData = JsonUtility.ToJson(depositData),
            callback = delegate (ValidationResponse x)
            {
                OnValidatePurchase(x, onValidateCallback);
            }
        };

        API.Post<string, ValidationResponse>(request, _currentAccount, GameServerAuthType.Session);
    }

    #endregion

    #region Analytics

    public void TrackEvent(JSONObject eventData)
    {
        GameServerPostRequest<string, BaseServerResponce> request = new GameServerPostRequest<string, BaseServerResponce>()
        {
            path = "track",
            postData = eventData.ToString()
        };

        API.Post<string, BaseServerResponce>(request, _currentAccount, GameServerAuthType.Session);
    }

    #endregion


    #region Server Time

    /// <summary>
    ///     Возвращает кешированное текущее время сервера или время клиента
    /// </summary>
    /// <returns>Server time</returns>
    public GameServerTimerResult GetServerTime()
    {
        return _gsTimer.GetCurrentServerTS();
    }

    #endregion

    #region Actors

    public void StartUpdater()
    {
        API.GetComponent<GameServerUpdater>()
           .StartUpdater(this);

        EnableAutoChecker(20);
    }

    public void Login(Action callback, Action onResponceCallback = null)
    {
        if (_currentAccount.LinkingState != AccountLinkingState.Unlinked)
        {
            EventHelper.SafeCall(callback);
            return;
        }

        _currentAccount.StartLinking();

        GameServerPostRequest<string, LoginResponse> request = new GameServerPostRequest<string, LoginResponse>()
        {
            path = "link.login",
            postData = GetLoginPostData(_currentAccount.Token, _accountData),
            callback = delegate (LoginResponse x)
            {
                EventHelper.SafeCall(onResponceCallback);
                OnFirstLogin(x, callback);
                EventHelper.SafeCall(OnLogin, x);
            }
        };

        API.Post<string, LoginResponse>(request, null, GameServerAuthType.Session);
    }

    //link FB based account with available login services
    private void LinkService(string reason)
    {
        string postData = GetLinkServicePostData(_accountData, reason);

        //make sure user is really want to link new services. Otherwise, don't send any other request
        if (postData == null)
        {
            _currentAccount.Unlink();
            return;
        }

        GameServerPostRequest<string, BaseServerResponce> request =
            new GameServerPostRequest<string, BaseServerResponce>()
            {
                path = "link.service",
                postData = postData,
                callback = delegate (BaseServerResponce x)
                {
                    OnLinkService(x, _currentAccount);
                }
            };

        API.Post<string, BaseServerResponce>(request, _currentAccount, GameServerAuthType.Bearer);
    }

    #endregion

    #region Tournaments

    public void GetTournaments(Action<Tournaments.Network.TournamentsResponce> callback)
    {
        var request = new Tournaments.Network.TournamentsRequest
        {
            path = "tournament.list",
            postData = null,
            callback = callback
        };

        API.Post(request, _currentAccount, GameServerAuthType.Session);
    }

    public void FinishTournament(string idTournament, Action<Tournaments.Network.UserTournamentResponce> callback)
    {
        var request = new Tournaments.Network.TournamentFinishRequest
        {
            path = "tournament.finish",
            postData = new Tournaments.Network.TournamentFinishRequestData { id = idTournament },
            callback = callback
        };

        API.Post(request, _currentAccount, GameServerAuthType.Session);
    }

    public void AddTournamentScore(int score, Action<Tournaments.Network.TournamentsScoreResponce> callback)
    {
        var request = new Tournaments.Network.TournamentScoreRequest
        {
            path = "tournament.score",
            postData = new Tournaments.Network.TournamentScoreRequestData { @add = score },
            callback = callback
        };

        API.Post(request, _currentAccount, GameServerAuthType.Session);
    }

    public void AddTournamentScoreById(string id, int score,  Action<Tournaments.Network.TournamentsScoreResponce> callback)
    {
        var request = new Tournaments.Network.TournamentScoreByIdRequest
        {
            path = "tournament.score_by_id",
            postData = new Tournaments.Network.TournamentScoreByIdRequestData { userTournamentId = id, @add = score},
            callback = callback
        };
        
        API.Post(request, _currentAccount, GameServerAuthType.Session);
    }

    public void GetLeaderBoards(Action<Tournaments.Network.TournamentLeaderBoardResponce> callback)
    {
        var request = new Tournaments.Network.TournamentLeaderBoardRequest
        {
            path = "tournament.lb",
            postData = new Tournaments.Network.TournamentLeaderBoardRequestData { type = null, isAllUsers = true },
            callback = callback
        };

        API.Post(request, _currentAccount, GameServerAuthType.Session);
    }

    public void GetLeaderBoard(string type,  Action<Tournaments.Network.TournamentLeaderBoardData> callback)
    {
        var request = new Tournaments.Network.TournamentLeaderBoardRequest
        {
            path = "tournament.lb",
            postData = new Tournaments.Network.TournamentLeaderBoardRequestData { type = type, isAllUsers = true },
            callback = delegate ( Tournaments.Network.TournamentLeaderBoardResponce obj )
            {
                if(obj.data != null)
                {
                    if(obj.data.Length>0)
                        EventHelper.SafeCall(callback, obj.data[0]);
                }
            }
        };

        API.Post(request, _currentAccount, GameServerAuthType.Session);
    }

    #endregion
}
