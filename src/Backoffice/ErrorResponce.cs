/*
 * Shapes that JsonUtility fills from a successful server reply. A JSON array reply becomes a
 * per-event result list, and an object reply becomes a success flag with a message. The field
 * names must match the reply's keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Backoffice
{
    [Serializable]
    public class EventInfo
    {
        public string event_name;
        public bool status;
        public long client_ts;
        public string[] InvalidFields;
        public string ErrorMessage;
    }

    [Serializable]
    public class EventsInfo
    {
        public List<EventInfo> events = new List<EventInfo>();
    }

    [Serializable]
    public class ResponceInfo 
    {
        public bool success;
        public string message;
    }
}
