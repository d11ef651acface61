/*
 * Posts a JSON string to the configured url inside a Unity coroutine started through InvokeHelper,
 * then hands the reply, wrapped in Responce, to a callback. The url and authorizationToken fields
 * are set through Analytics' Url and AuthorizationToken properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Backoffice
{
    public class BackofficeSender
    {
        public string url;
        public string authorizationToken;

        public void Post(string request, Action<Responce> callback)
        {
            InvokeHelper.Invoke(PostCoroutine(request, callback));
        }

        IEnumerator PostCoroutine(string postData, Action<Responce> callback)
        {
            var postDataBytes = Encoding.UTF8.GetBytes(postData);
            using (var www = UnityWebRequest.Post(url, "POST"))
            {
                // Replaces the form body that UnityWebRequest.Post built from its literal second
                // argument with the raw UTF-8 bytes of the JSON.
                www.uploadHandler = new UploadHandlerRaw(postDataBytes);
                www.SetRequestHeader("authorization", "Bearer " + authorizationToken);
                www.SetRequestHeader("Accept", "application/json, text/plain, */*");
                www.SetRequestHeader("Content-type", "application/json");

                yield return www.SendWebRequest();

                // Built for every outcome, network failures included, with whatever responseCode
                // Unity reports, so the callback sees failed posts too.
                Responce responce = new Responce(www.responseCode, www.downloadHandler.text);

                if (callback != null)
                {
                    callback(responce);
                }
            }
        }
    }
}
