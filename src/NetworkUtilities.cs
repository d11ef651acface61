/*
 * Checks the connection by requesting a URL in a coroutine. A callback then reports whether the
 * request finished without error before a timeout given in seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class NetworkUtilities : MonoSingleton<NetworkUtilities>
{
    public static void CheckInternetConnection(Action<bool> callback)
    {
       // The static overload gets the singleton instance to run the coroutine on and checks a
       // fixed URL with a 5-second limit.
       NetworkUtilities networkUtilities = MonoSingleton<NetworkUtilities>.CreateInstance(true);
       networkUtilities.CheckInternetConnection("https://m.facebook.com/",5,callback);
    }

    public void CheckInternetConnection(string url, int timeout, Action<bool> callback)
    {
        StartCoroutine(CheckInternetConnectionCoroutine(url, timeout, callback));
    }

    private IEnumerator CheckInternetConnectionCoroutine(string url, int timeout, Action<bool> callback)
    {
        float startTime = Time.time;
        WWW www = new WWW(url);

        while (!www.isDone && Time.time < startTime + timeout)
        {
            yield return null;
        }

        // A timed-out request is not done, so it reports false. The callback fires once either
        // way.
        callback(www.isDone && www.error == null);
    }
}
