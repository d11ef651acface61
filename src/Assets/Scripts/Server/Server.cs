using System;
using System.Collections;
using System.Text;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts.Server
{
    /// <summary>
    /// Entry into the game once the login is over, and the game server's published lists (special
    /// events, special offers), handed to their callers as the raw reply text.
    /// </summary>
    public class Server : MonoSingleton<Server>
    {
        private const string EVENTS_PATH = "events.list";
        private const string OFFERS_PATH = "offers.list";

        /// <summary>
        /// The login answered: the initial bundles load, and with them the zoo scene.
        /// </summary>
        public void EnterGame()
        {
            Debug.Log("EnterGame online: " + GameServer.Instance.IsOnline());
            MonoSingleton<SceneLoader>.Instance.LoadInitialBundles();
        }

        /// <summary>
        /// The login did not answer in time: the game starts on the local saves. A late answer
        /// still links the account in the background.
        /// </summary>
        public void ForceEnterGame()
        {
            Debug.Log("EnterGame without an answer from the game server");
            MonoSingleton<SceneLoader>.Instance.LoadInitialBundles();
        }

        /// <summary>
        /// Calls back with true and {"data":[{"id","start","end"},...]}, or false and the error.
        /// </summary>
        public void GetEvents(Action<bool, string> callback)
        {
            StartCoroutine(RequestCoroutine(EVENTS_PATH, callback));
        }

        /// <summary>
        /// Calls back with true and {"data":{"segments":[...],"list":[...]}}, or false and the
        /// error.
        /// </summary>
        public void GetSpecialOffers(Action<bool, string> callback)
        {
            StartCoroutine(RequestCoroutine(OFFERS_PATH, callback));
        }

        /// <summary>
        /// Reports money the player paid, tracked on the game server with the product and both
        /// prices.
        /// </summary>
        public void SaveMoney(string productKey, float price, string currency, string priceUsd)
        {
            JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("type", "money");
            json.AddFieldEscaped("product", productKey);
            json.AddField("price", price);
            json.AddFieldEscaped("currency", currency);
            json.AddFieldEscaped("price_usd", priceUsd);
            json.AddField("level", MonoSingleton<GameController>.Instance.GetMatch3Level());
            json.AddField("time", DateTimeUtils.GetCurrentTimeInMs());

            GameServer.Instance.TrackEvent(json);
        }

        /// <summary>
        /// Same URL and headers as GameServerAPI, but the reply text is passed on unparsed when its
        /// status is "ok". The body is empty ("{}"), so it goes without a signature.
        /// </summary>
        private IEnumerator RequestCoroutine(string path, Action<bool, string> callback)
        {
            string url = ConstantsNetwork.GetBaseURL() + "v2/" + path;

            using (UnityWebRequest www = UnityWebRequest.Post(url, "POST"))
            {
                www.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes("{}"));
                www.SetRequestHeader("Content-Type", "application/json");

                GameServerAccount account = GameServer.Instance.GetAccount();
                if (account.IsAuthorized(GameServerAuthType.Session))
                {
                    www.SetRequestHeader("Authorization", account.GetAuthorizationString(GameServerAuthType.Session));
                }

                yield return www.SendWebRequest();

                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.LogWarningFormat("{0}: {1}", path, www.error);
                    EventHelper.SafeCall(callback, false, www.error);
                    yield break;
                }

                string text = www.downloadHandler.text;
                if (!IsStatusOk(text))
                {
                    Debug.LogWarningFormat("{0}: {1}", path, text);
                    EventHelper.SafeCall(callback, false, text);
                    yield break;
                }

                EventHelper.SafeCall(callback, true, text);
            }
        }

        /// <summary>
        /// True for a JSON reply whose "status" is "ok".
        /// </summary>
        private static bool IsStatusOk(string text)
        {
            try
            {
                JSONNode json = JSON.Parse(text);
                return json != null && json["status"].Value == "ok";
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
