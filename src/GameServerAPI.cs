/*
 * Sends JSON POST requests to the game server on a coroutine and hands a typed reply to the
 * request's callback. Post only starts PostCoroutine, which builds the URL and body, signs the
 * body, sets the headers and waits for the send. It then either builds a reply carrying the
 * network error text or parses the body with JsonUtility. Because the first yield comes before any
 * callback, the callback always runs after Post has returned.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class GameServerAPI : MonoSingleton<GameServerAPI>
{
    private const string AUTHORIZATION_HEADER = "Authorization";
    private const string X_SIGNATURE_HEADER   = "X-Signature";
    private const string CONTENT_TYPE_HEADER  = "Content-Type";
    private const string APPLICATION_JSON     = "application/json";
    private const string BODY_POST            = "POST";

    public void Post<TReq, TResp>(GameServerPostRequest<TReq, TResp> gsRequest, IGameServerCredentials credentials = null, GameServerAuthType authType = GameServerAuthType.Session) where TResp : BaseServerResponce, new()
    {
        StartCoroutine(PostCoroutine(gsRequest, credentials, authType));
    }

    private IEnumerator PostCoroutine<TReq, TResp>(GameServerPostRequest<TReq, TResp> gsRequest, IGameServerCredentials credentials, GameServerAuthType authType = GameServerAuthType.Session) where TResp : BaseServerResponce, new()
    {
        string url = ConstantsNetwork.GetBaseURL() + "v2/" + gsRequest.path;
        // A null postData sends the literal "{}" body and, below, no X-Signature header; otherwise
        // the body is whatever postData.ToString returns.
        string bodyStr = gsRequest.postData == null ? "{}" : gsRequest.postData.ToString();

        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log(string.Format("url: {0}; body: {1}", url, bodyStr));
        }

        byte[] body = Encoding.UTF8.GetBytes(bodyStr);

        // The using block disposes the request when the coroutine ends or hits yield break. The
        // raw upload handler set next replaces the one built by Post, so the bytes in body are
        // what gets sent.
        using (UnityWebRequest www = UnityWebRequest.Post(url, BODY_POST))
        {
            www.uploadHandler = new UploadHandlerRaw(body);

            if (credentials != null)
            {
                www.SetRequestHeader(AUTHORIZATION_HEADER, credentials.GetAuthorizationString(authType));
            }

            if (gsRequest.postData != null)
            {
                // The HMAC covers exactly the UTF-8 bytes being uploaded, so the body must not
                // change after this line.
                www.SetRequestHeader(X_SIGNATURE_HEADER, EncryptStringSample.StringCipher.ComputeHmac(body, ConstantsNetwork.GetServerKeyBytes()));
            }

            www.SetRequestHeader(CONTENT_TYPE_HEADER, APPLICATION_JSON);

            // All headers have to be set before this point, because they cannot be changed once
            // the request is sent.
            yield return www.SendWebRequest();

            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.Log(www.downloadHandler.text);
            }

            // Only transport failures take this branch; an HTTP error status with a body falls
            // through to JSON parsing.
            if (www.isNetworkError)
            {
                var error = new TResp();
                // The error text becomes the raw status, so Status reads GameError unless that
                // text is exactly "ok" or "WWWerror".
                error.SetStatus(www.error);
                
                EventHelper.SafeCall(gsRequest.callback, error);

                yield break;
            }

            // With no callback the reply body is not parsed at all.
            if (gsRequest.callback != null)
            {
                TResp reponceObj;
                try
                {
                    reponceObj = JsonUtility.FromJson<TResp>(Encoding.UTF8.GetString(www.downloadHandler.data));
                }
                catch (ArgumentException)
                {
                    // A body that is not JSON has no "status" and reads as GameError.
                    reponceObj = new TResp();
                }
                gsRequest.callback(reponceObj);
            }
        }
    }
}
