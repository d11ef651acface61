using System;
using System.Collections.Generic;
#if UNITY_IPHONE
using UnityEngine.iOS;
#endif
using UnityEngine;
using UnityEngine.Networking;
partial class GameServer
{
    private GameServerTimer _gsTimer = new GameServerTimer();

    private void UploadSave(GameServerAccount account, SaveUserData data)
    {
        if (account.LinkingState != AccountLinkingState.Linked)
        {
            Login(() =>
            {

            });
            return;
        }

        //sync data before any request - if data block removed
        UserAccountData newData = new UserAccountData();
        bool isDataChanged = _accountData.IsChanged(newData);
        if (isDataChanged)
        {
            _accountData = newData;
            _currentAccount.Unlink();
            Login(() =>
            {
            });
            return;
        }

        if (!_currentAccount.IsSynchronized())
        {
            _conflictResolver.ResolveSaveConflictOnStart(account, delegate (ResolveResult x)
            {
            });
            return;
        }

        if (_conflictResolver.CurrentResolveStatus == ResolveStatus.ResolvingSaves)
        {
            _conflictResolver.ResolveSaveConflictOnStart(account, delegate (ResolveResult x)
            {
            });
            return;
        }

       
        if (_conflictResolver.CurrentResolveStatus == ResolveStatus.ResolvingSavesOnMismatch)
        {
            _conflictResolver.ResolveSaveConflictOnMismatch(account, delegate (ResolveResult x)
            {
            });
        }

        SaveRequest requestData = GetUploadSavePostData(account, data);
        if (requestData != null)
        {
            UploadSave(account);
        }
    }

    private void UploadSave(GameServerAccount account)
    {
        GameServerPostRequest<SaveRequest, SaveResponce> request =
            new GameServerPostRequest<SaveRequest, SaveResponce>
            {
                path = "state.save",
                postData = account.InProgressSaveRequestBody,
                callback = delegate (SaveResponce x)
                {
                    OnUploadSave(x, account);
                }
            };

        API.Post(request, account, GameServerAuthType.Session);
    }

    void UpdateServerTS(long ts)
    {
        _gsTimer.UpdateServerTS(ts);
    }

    #region Requests Callbacks handlers

    void OnFirstLogin(LoginResponse response, Action callback)
    {
        /* FAIL SITUATION */
        if (response.Status != GameServerResponseStatus.Ok)
        {
            //Disable sync mechanics until server will be ready for new requests
            SaveUserData resultData = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();

            if (resultData == null) resultData = GlobalStorageController.Instance.LocalStorage.GetNewLocalSaves();

            _currentAccount.Unlink(); 

            EventHelper.SafeCall(callback);
            return;
        }


        /* SUCCESS SITUATIONS */

        _isOnline = true;

        LoginResponse.LoginData loginResponse = response.data;

        //No account?
        if (string.IsNullOrEmpty(loginResponse.token) || string.IsNullOrEmpty(loginResponse.session))
        {
            SaveUserData resultData = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
            _currentAccount.Unlink();

            EventHelper.SafeCall(callback);
            return;
        }

        //Update AB data
        _ABTestGroupIds = new List<string>(loginResponse.ab);

        //set AccountData
        if (string.IsNullOrEmpty(_currentAccount.Token))
        {
            _currentAccount = new GameServerAccount(loginResponse.id, loginResponse.token,loginResponse.session);

            GlobalStorageController.Instance.LocalStorage.SaveGameId(_currentAccount.Id);
            GlobalStorageController.Instance.LocalStorage.SaveGameToken(_currentAccount.Token);

            _conflictResolver.ResolveSaveConflictOnStart(_currentAccount,
                                                         x => { EventHelper.SafeCall(callback); });
            return;
        }

        //Access granted, account is linked
        if (_currentAccount.Token.Equals(loginResponse.token))
        {
            _currentAccount.SetLinked(loginResponse.session);
            if (_currentAccount.IsSynchronized())
            {
                EventHelper.SafeCall(callback);
                return;
            }

            GlobalStorageController.Instance.LocalStorage.SaveGameId(_currentAccount.Id);
            GlobalStorageController.Instance.LocalStorage.SaveGameToken(_currentAccount.Token);
            _conflictResolver.ResolveSaveConflictOnStart(_currentAccount,
                                                         x => { EventHelper.SafeCall(callback); });
            return;
        }

        //Conflict - another account recovered
        _currentAccount.Unlink();

        _conflictAccount = new GameServerAccount(loginResponse.id, loginResponse.token, loginResponse.session);
        _conflictResolver.ResolveAccountConflictOnStart(_currentAccount, _conflictAccount,
                                                        loginResponse.reason,
                                                        x => { EventHelper.SafeCall(callback); });
    }

    #region Link Service

    private void OnLinkService(BaseServerResponce response, GameServerAccount acc)
    {
        if (response.Status == GameServerResponseStatus.Ok)
        {
            SaveUserData resultData = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
            UploadSave(_currentAccount, resultData);
        }
    }

    #endregion


    #region SaveState

    private void OnLoadSave(SaveResponce response, Action<SaveResponce> callback)
    {
        try
        {
            if (response != null && response.data != null)
            {
                ResourceManager.GetGeneralSettings().serverDebugMode = response.data.debug;
                ResourceManager.GetGeneralSettings().serverTestMode = response.data.qa;
            }

            if (!string.IsNullOrEmpty(response.data.ts))
            {
                UpdateServerTS(Int64.Parse(response.data.ts));
            }
            else
            {
                UpdateServerTS(DateTimeUtils.GetCurrentTime());
            }
            EventHelper.SafeCall(callback, response);
        }
        catch (Exception e)
        {
            Debug.LogException(new Exception(string.Format("OnLoadSave {0}", response != null ? (object)response.RawStatus : "null"), e));
            EventHelper.SafeCall(callback, new SaveResponce());
        }
    }

    void OnUploadSave(SaveResponce response, GameServerAccount account)
    {
        try
        {
            account.InProgressSaveRequestBody = null;

            if (response.Status == GameServerResponseStatus.Ok)
            {
                //Update
                string date = response.data.date;
                account.SaveDate = date;

                GlobalStorageController.Instance.LocalStorage.SetLastSaveDate(date);

                // If there is no save request in delay - just check it out
                if (account.DelayedSaveRequestBody == null) return;

                //Start delayed request
                account.InProgressSaveRequestBody = account.DelayedSaveRequestBody;
                account.DelayedSaveRequestBody = null;
                account.InProgressSaveRequestBody.previous = ParseLongFixed(account.SaveDate);

                UploadSave(account);
            }
            else if (response.Status == GameServerResponseStatus.GameError && response.code == 100)
            {
                account.DelayedSaveRequestBody = null;

                _conflictResolver.ResolveSaveConflictOnMismatch(account, delegate (ResolveResult x)
                {
                });
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(new Exception(string.Format("OnUploadSave Error {0}", response != null ? response.Status.ToString() : "null"), ex));
        }
    }

    #endregion

    #region CheckServer

    private void OnCheckServer(CheckResponce response)
    {
        if (IsAutoCheckerEnabled)
        {
            NextCheckTime = Time.time + AutoCheckerInterval;
        }

        _isOnline = response.Status == GameServerResponseStatus.Ok;

        if (response.Status == GameServerResponseStatus.Ok)
        {
            var responseData = response.data;

            ValidateNextIAP();

            int requestsCount = responseData.requests + responseData.gifts;
            if (RequestsManager.HasInstance)
                requestsCount += RequestsManager.Instance.requests.Count;

            EventHelper.SafeCall<int>(MessagesManager.Instance.UpdateMessagesCount, requestsCount);

            UpdateServerTS(responseData.ts);
        }
    }

    #endregion

    #region Execution Callbacks

    void OnSendFBRequest(string path, GameServerResponse response, Action<GameServerResponse> callback)
    {
        DebugResponse("ON_FB_RESPONSE_" + path, response);
        EventHelper.SafeCall(callback, response);
    }

    #endregion

    #region IAP

    void OnValidatePurchase(ValidationResponse response, Action<ValidationResult> callback)
    {
        if (response.Status == GameServerResponseStatus.Ok)
        {
            if (response.data != null)
            {
                Debug.Log("Received transaction id = " + response.data.id + " " + response.data.test);
                EventHelper.SafeCall(callback, response.data.test ? ValidationResult.Failed : ValidationResult.Validated);
            }
            else
            {
                EventHelper.SafeCall(callback, ValidationResult.Failed);
            }
        }
        else
        {
            if ((response.Status == GameServerResponseStatus.GameError) && (response.code == 4))
            {
                EventHelper.SafeCall(callback, ValidationResult.Failed);
            }
            else
            {
                EventHelper.SafeCall(callback, ValidationResult.Error);
            }
        }
    }

    #endregion

    #endregion


    // Debug SDK Requests //
    #region Echo Response
    private void DebugResponse(string name, GameServerResponse response)
    {

        if (!ResourceManager.GetGeneralSettings().DebugMode)
            return;

        switch (response.Status)
        {
            case GameServerResponseStatus.ServerError:
                Debug.LogErrorFormat("{0} SERVER ERROR", name);
                break;
            case GameServerResponseStatus.GameError:
                Debug.LogErrorFormat("{0} GAME ERROR {1}", name, response.gameErrorMessage);
                break;
            case GameServerResponseStatus.Ok:
                Debug.LogWarningFormat("{0} OK {1}", name, response.data == null ? string.Empty : response.data.ToString());
                break;
        }
    }

    #endregion

    private long ParseLongFixed(string s)
    {
        long res;
        Int64.TryParse(s, out res);
        return res;
    }

    #region POST DATA GENERATION

    string GetLoginPostData(string gameToken, UserAccountData uaData)
    {
        JSONObject json = new JSONObject();

        Debug.Log(uaData.FBUserId);
        uaData.UpdateServicesData();

        if (uaData.FBToken != null)
            json.AddFieldEscaped("facebook", uaData.FBToken);

        if (uaData.GooglePlayId != null)
            json.AddFieldEscaped("gplay", uaData.GooglePlayId);

        if (uaData.GameCenterId != null)
            json.AddFieldEscaped("gamecenter", uaData.GameCenterId);

        if (!string.IsNullOrEmpty(gameToken))
            json.AddFieldEscaped("token", gameToken);

        json.AddFieldEscaped("device", AppUtils.GetDeviceId());
        json.AddFieldEscaped("platform", Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android");
        json.AddFieldEscaped("version", AppUtils.GetMobileOSVersion());
        json.AddFieldEscaped("name", AppUtils.GetDeviceModel());
        json.AddFieldEscaped("daid", AppUtils.GetAdvertisingId());
        json.AddFieldEscaped("locale", Language.CurrentLanguage().ToString().ToLower());

        string adId = AppUtils.GetAdvertisingId();
        json.AddFieldEscaped("params", "AID=" + adId);
        json.AddFieldEscaped("referrer", AppUtils.GetInstallReferrer());

        json.AddFieldEscaped("gv", Application.version);

        json.AddField("time", DateTimeUtils.GetCurrentTimeInMs());
        json.AddField("resolution", AppUtils.GetScreenResolutionString());

        json.AddField("build_version", ResourceManager.GetGeneralSettings().GetBuildNumber());

        string inviterId = FacebookActions.GetFBInviterId();
        json.AddFieldIfNotNullAndNotEmpty("inviter", inviterId);

		if (FacebookActions.User != null)
        {
            json.AddField("age", FacebookActions.User.Age);
            json.AddField("gender", FacebookActions.User.Gender);
            json.AddField("full_name", FacebookActions.User.FullName);
            json.AddField("email", FacebookActions.User.Email);
		}

        return json.ToString();
    }

    string GetLinkServicePostData(UserAccountData uaData, string service)
    {
        string token = string.Empty;
        switch (service)
        {
            case "facebook":
                token = uaData.FBToken;
                break;
            case "gplay":
                token = uaData.GooglePlayId;
                break;
            case "gamecenter":
                token = uaData.GameCenterId;
                break;
        }

        if (string.IsNullOrEmpty(token))
        {
            return null;
        }

        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        json.AddField("service", service);
        json.AddField("token", token);

        return json.ToString();
    }

    SaveRequest GetUploadSavePostData(GameServerAccount account, SaveUserData data)
    {
        SaveRequest request = new SaveRequest();
        request.state = data; 

        string locale = Language.CurrentLanguage().ToString().ToLower();
        request.lang = locale;
        request.previous = ParseLongFixed(account.SaveDate);
      
        if (account.InProgressSaveRequestBody != null)
        {
            account.DelayedSaveRequestBody = request;
            return null;
        }

        account.InProgressSaveRequestBody = request;

        return request;
    }

    JSONObject GetFBNotificationPostData(string key, int timeInSeconds = 0)
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        json.AddField("template", key);

        if (timeInSeconds > 0)
        {
            json.AddField("timeout", timeInSeconds);
        }

        return json;
    }


    #endregion


    #region Payments

    void ConsumeFBPayments()
    {
        if (!IapController.HasInstance)
            return;

        FBPaymentSystem paySystem = IapController.Instance.PaymentSystem as FBPaymentSystem;
        paySystem.OnPaymentsConsumedOnServer();
    }

    List<string> GetFBPaymentIds()
    {
        if (!IapController.HasInstance)
            return null;

        FBPaymentSystem paySystem = IapController.Instance.PaymentSystem as FBPaymentSystem;
        if (paySystem != null)
        {
            List<string> paymentIds = new List<string>();

            int paymentsCount = 0;

            foreach (var paymentId in paySystem.GetConsumedOnClientPaymentIds())
            {
                paymentIds.Add(paymentId);
                paymentsCount++;
            }

            if (paymentsCount > 0)
                return paymentIds;
        }

        return null;
    }

    void OnNewFBPaymentsReceived(CheckResponce.PaymentsData[] paymentsData)
    {
        if (!IapController.HasInstance)
            return;

        FBPaymentSystem paySystem = IapController.Instance.PaymentSystem as FBPaymentSystem;
        paySystem.CheckPaymentsOnServer(paymentsData);
    }

    void ValidateNextIAP()
    {
        if (!IapController.HasInstance)
            return;

        MobileStorePaymentSystem paySystem = IapController.Instance.PaymentSystem as MobileStorePaymentSystem;
        paySystem.ValidateNext();
    }

    #endregion
}
