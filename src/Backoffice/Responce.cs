/*
 * Wraps an HTTP reply. The response code is cast straight to Status, and only an OK reply has its
 * body parsed. An array body fills eventsInfo and an object body fills responceInfo. The two
 * checks exclude each other, so at most one of them is set.
 */
using System;
using UnityEngine;

namespace Backoffice
{
    [Serializable]
    public class Responce
    {
        public string message;
        public Status status;

        public ResponceInfo responceInfo;

        public EventsInfo eventsInfo;

        public Responce(long responceCode, string message)
        {
            this.message = message;
            this.status = (Status)responceCode;
            if (status == Status.OK)
            {
                if (message.IsJsonArray())
                {
                    // JsonUtility cannot parse a top-level array, so the array is wrapped as the
                    // events field of EventsInfo.
                    string arrayFormat = "{\"events\":" + message + "}";
                    this.eventsInfo = JsonUtility.FromJson<EventsInfo>(arrayFormat);
                }
                if (message.IsJsonObject())
                {
                    this.responceInfo = UnityEngine.JsonUtility.FromJson<ResponceInfo>(message);
                }
            }
        }
    }
}
