/*
 * Keeps backoffice events in PlayerPrefs under one key as a single growing JSON array, with the
 * last session id and the next event order. The constructor reads the stored string into memory.
 * GetSendData hands out that cached string as one RequestData, and RemoveEvents clears both the
 * cache and the key. SaveEvents writes only to PlayerPrefs, not to the cache, so new events reach
 * GetSendData only after ReadEvents runs again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Backoffice;
using Backoffice.SessionEventParams;

namespace Backoffice {
public class WebGLBackofficeStorage : IBackofficeStorage {
    private const string SESSION_HISTORY_KEY = "BackofficeBraredexSessionHistoryKey";
    private const string SESSION_HISTORY_EVENT_ORDER_KEY = "BackofficeBraredexSessionHistoryEventOrder";
    private const string EVENT_KEY_PATTERN = "backofficeBraredex";

    private string eventPacks;

    private List<Action> m_SaveActions = new List<Action>();

    public List<Action> GetSaveActions()
    {
        return m_SaveActions;
    }

    /// <summary>
    /// Always reports false and ignores any value written to it.
    /// </summary>
    public bool IsEncrypt {
        get { return false; }
        set {  }
    }

    public string LastSessionId 
    { 
        get 
        { 
            return PlayerPrefs.HasKey(SESSION_HISTORY_KEY) ? PlayerPrefs.GetString(SESSION_HISTORY_KEY) : string.Empty;
        }
    }
    public int LastEventOrder 
    { 
        get 
        { 
            return PlayerPrefs.HasKey(SESSION_HISTORY_EVENT_ORDER_KEY) ? PlayerPrefs.GetInt(SESSION_HISTORY_EVENT_ORDER_KEY) : 0;
        } 
    }

    public WebGLBackofficeStorage() {
        ReadEvents();
    }

    public List<RequestData> GetSendData()
    {
        List<RequestData> data = new List<RequestData>();

        if (!string.IsNullOrEmpty(eventPacks))
        {
            data.Add(new RequestData(EVENT_KEY_PATTERN, eventPacks));
        }

        return data;
    }

    public void RemoveEvents(string pack)
    {
        eventPacks = string.Empty;
        PlayerPrefs.DeleteKey(EVENT_KEY_PATTERN);
    }

    public void ReadEvents()
    {
        eventPacks = PlayerPrefs.GetString(EVENT_KEY_PATTERN);
    }

    public void SaveEvents(BackofficeEventPack events, string sessionId, Action callback = null)
    {
        if (events.Count > 0)
        {
            string json = SerializeHelper.ToJson(events.ToArray());
            // Stores the order after the last event's, e.g. a last event_order of 41 saves 42, so
            // LastEventOrder gives the next number to use.
            PlayerPrefs.SetInt(SESSION_HISTORY_EVENT_ORDER_KEY, events[events.Count - 1].event_order + 1);
            PlayerPrefs.SetString(SESSION_HISTORY_KEY, sessionId);
            PlayerPrefs.Save();

            var newKey = PlayerPrefs.GetString(EVENT_KEY_PATTERN);

            if (!string.IsNullOrEmpty(newKey))
            {
                // Appends to the stored array by cutting its final character, the closing bracket,
                // and turning the new array's '[' into a comma. For example, [a] plus [b] gives
                // [a,b].
                newKey = newKey.Remove(newKey.Length - 1) + json.Replace('[', ',');
                PlayerPrefs.SetString(EVENT_KEY_PATTERN, newKey);
            }
            else
            {
                PlayerPrefs.SetString(EVENT_KEY_PATTERN, json);
            }
        }
        // The callback is queued even when events is empty. It may be null, and GetSaveActions
        // exposes the queue.
        m_SaveActions.Add(callback);
    }

    public void SaveLog(string log)
    {
        if (!string.IsNullOrEmpty(log))
        {
            Debug.Log(log);
        }
    }
}
}
