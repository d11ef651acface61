/*
 * Keeps the live events keyed by id and drives their lifecycle. Construction calls Init, which
 * loads the settings asset, restores events from cached user progress, then asks the server for
 * the current event list. The server reply adds new events or refreshes the dates of known ones,
 * and then starts them. The settings supply the EventItem instances, so an id unknown to the
 * settings is ignored both on load and on the server reply. UpdateEvents is the repeating step:
 * ended events get EndEvent, and available ones are started once and updated after that.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Server;
using UnityEngine;
using Match3Engine;
using SimpleJSON;
using UnityEngine.SceneManagement;

public class EventController
{
    protected SpecialEventSettings          m_Settings;
    protected Dictionary<string, EventItem> m_Events = new Dictionary<string, EventItem>();
    /// <summary>
    /// Set by Clear so that the next Restart rebuilds everything through Init instead of
    /// re-initialising items that were destroyed.
    /// </summary>
    protected bool m_ReInit = false;

    public EventController()
    {
        Init();
    }

    public Dictionary<string, EventItem> Events { get { return m_Events; } }

    public void Init()
    {
        // Settings must be loaded before Load, which looks up every saved id in them.
        m_Settings = AssetBundlesLoader.Instance.GetSpecialEventsSettings();
        Load();

        // The reply arrives later through OnGotSpecialEvents, and until then only the events
        // restored from saved progress are present.
        Server.Instance.GetEvents(OnGotSpecialEvents);
    }

    public void OnGotSpecialEvents(bool success, string resp)
    {
        if (success)
        {
            // A parse or start failure is only logged, and any events already added before the
            // failure stay in the map.
            try
            {
                AddEventByJson(resp);
                StartEvents();
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
    }

    private void Load()
    {
        var eventData = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.eventData;
        for (var i = 0; i < eventData.events.Count; i++)
        {
            EventData.SEvent evData = eventData.events[i];
            EventItem eventItem;
            if (m_Settings.TryGetItem(evData.id, out eventItem))
            {
                eventItem.Load(evData);
                if (!eventItem.IsEventEnd())
                {
                    // Dictionary.Add throws if the saved list holds the same id twice.
                    m_Events.Add(evData.id, eventItem);

                    if (eventItem.IsAvailable())
                        eventItem.Init();
                }
                else
                {
                    eventItem.EndEvent();
                    eventData.events.Remove(evData);
                    // The ended event was removed from the saved list inside the loop, so stepping
                    // i back keeps the index on the element that slid into its slot. Saved ids
                    // missing from the settings stay in the list untouched.
                    i--;
                }
            }
        }

        StartEvents();
    }

    private void AddEventByJson(string resp)
    {
        JSONArray rootArray = JSONNode.Parse(resp)["data"].AsArray;

        for (int i = 0; i < rootArray.Count; i++)
        {
            JSONNode node = rootArray[i];
            string eventName = ((string) node["id"]);

            EventItem evItem;

            // An event already tracked only takes the server's dates, and its progress is left as
            // it is.
            if (m_Events.TryGetValue(eventName, out evItem))
            {
                evItem.StartDate = DateTimeUtils.ParceDateString(((string)node["start"]));
                evItem.EndDate = DateTimeUtils.ParceDateString(((string)node["end"]));
            }
            else if (m_Settings.TryGetItem(eventName, out evItem))
            {
                int start = DateTimeUtils.ParceDateString(((string)node["start"]));
                int end = DateTimeUtils.ParceDateString(((string)node["end"]));

                evItem.StartDate = start;
                evItem.EndDate = end;

                // An event already past its server end date is not tracked or saved.
                if (evItem.IsEventEnd())
                {
                    continue;
                }

                m_Events.Add(eventName, evItem);
                EventData.SEvent evData = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.eventData.GetEventSave(eventName);
                
                if (evData != null)
                {
                    evItem.Load(evData);
                }

                // Load may have overwritten the dates with saved non-zero values, so the server
                // dates are set again to win. For example, with a saved end of 1000 and a server
                // end of 2000, EndDate is 1000 after Load and 2000 after this line.
                evItem.StartDate = start;
                evItem.EndDate = end;

                if (evItem.IsAvailable())
                    evItem.Init();
            }
        }
    }

    public void Clear()
    {
        m_ReInit = true;
        foreach (KeyValuePair<string, EventItem> pair in m_Events)
        {
            // Each item is a Unity object, so it is destroyed and not only dropped from the map.
            UnityEngine.Object.Destroy(pair.Value);
        }
        m_Events.Clear();
    }

    public void Restart()
    {
        if(m_ReInit)
        {
            m_ReInit = false;
            Init();
            return;
        }
        foreach (KeyValuePair<string, EventItem> pair in m_Events)
        {
            if (pair.Value.IsAvailable())
                pair.Value.Init();
        }
    }

    public void StartEvents()
    {
        ShowSpecialEventNotificationOnLocation();

        foreach (KeyValuePair<string, EventItem> pair in m_Events)
        {
            if (pair.Value.IsAvailable())
                pair.Value.StartEvent();
        }
    }

    public void UpdateEvents()
    {
        ShowSpecialEventNotificationOnLocation();
        foreach (KeyValuePair<string, EventItem> pair in m_Events)
        {
            EventItem evItem = pair.Value;
            // Ending is checked first, so an ended event never gets StartEvent or UpdateEvent. It
            // stays in the map and gets EndEvent again on every later call.
            if (evItem.IsEventEnd())
            {
                evItem.EndEvent();
                continue;
            }

            if (evItem.IsAvailable())
            {
                // The first call on which an event is available starts it, and later calls update
                // it.
                if (evItem.IsStarted())
                {
                    evItem.UpdateEvent();
                }
                else
                {
                    evItem.StartEvent();
                }
            }
        }
    }

    public void ShowSpecialEventNotificationOnLocation()
    {
        if (m_Events == null)
            return;

        // Notifications are rebuilt only while the active scene is named ZooScene; in any other
        // scene the call does nothing.
        string curScene = "ZooScene";
        Scene scene = SceneManager.GetActiveScene();
        if (!curScene.Equals(scene.name))
            return;

        UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        // All notifications are removed first, so repeated calls rebuild the set and do not stack
        // copies.
        window.eventNotificationController.RemoveAllNotifications();
        foreach (var evItem in m_Events)
        {
            if (evItem.Value.IsAvailable())
                window.eventNotificationController.CreateNotification(evItem.Value as SpecialEventItem);
        }
    }

    public EventItem GetByKey(string key)
    {
        // Unlike TryGetByKey, an unknown key throws KeyNotFoundException here.
        return m_Events[key];
    }

    public List<IMatch3TaskLogic> GetMatch3TaskLogics()
    {
        List<IMatch3TaskLogic> list = new List<IMatch3TaskLogic>();

        foreach (var evItem in m_Events)
        {
            // Only started, initialised and available SpecialEventItems that have a
            // Match3TaskLogicEventPart contribute.
            if (evItem.Value.IsAvailableAndInited() && evItem.Value.IsStarted() && evItem.Value is SpecialEventItem)
            {
                Match3TaskLogicEventPart part = ((SpecialEventItem) evItem.Value).GetPart<Match3TaskLogicEventPart>();
                 
                if (part)
                    list.Add(part);
            }
        }

        return list;
    }

    public void AddUIEventWindows(string windowId)
    {
        foreach (KeyValuePair<string, EventItem> pair in m_Events)
        {
            if (pair.Value.IsStarted() && pair.Value.IsAvailable() && pair.Value is SpecialEventItem)
            {
                List<UIEventPart> parts = ((SpecialEventItem) pair.Value).GetParts<UIEventPart>();
                for (int i = 0; i < parts.Count; i++)
                {
                    parts[i].AddUIToWindows(windowId);
                }
            }
        }
    }

    public bool TryGetByKey(string key, out EventItem item)
    {
        return m_Events.TryGetValue(key, out item);
    }

    public bool HasEvent(string key)
    {
        return m_Events.ContainsKey(key);
    }
}
