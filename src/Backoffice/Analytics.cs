/*
 * Collects gameplay events in memory, stamps each with a session id and a running order, and hands
 * them to MobileBackofficeStorage, which writes each saved batch to its own file. SendEvents later
 * reads the known batch files back, posts each through BackofficeSender, and deletes a file once
 * its reply status allows it. The storage also keeps the last session id and the next event order
 * across runs, so events can still be attributed to the previous session. The usual order is
 * AddEvent calls, then SaveEvents or UpdateSessionId, then ReadEvents so new files are listed,
 * then SendEvents; events still only in memory are never sent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Backoffice.SessionEventParams;

namespace Backoffice
{
    public class Analytics
    {
        const string symbols = "ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz0123456789";

        bool logEnabled;

        string sessionId;
        int eventCount;
        int lastEventCount;
        IBackofficeStorage storage;
        BackofficeEventPack events; 
        BackofficeSender sender;

        public Analytics()
        {
            events = new BackofficeEventPack();
            storage = new MobileBackofficeStorage();
            // Read once here, so previous-session events are numbered from the order stored after
            // the last saved batch.
            lastEventCount = storage.LastEventOrder;
            this.sender = new BackofficeSender();
            // Each Analytics instance starts with a fresh 100-character session id, so events from
            // an earlier run are reachable only through LastSessionId.
            this.sessionId = GetRandomString(100);
        }

        public string Url
        {
            get { return this.sender.url; }
            set { this.sender.url = value; }
        }


        public string AuthorizationToken
        {
            get { return this.sender.authorizationToken; }
            set { this.sender.authorizationToken = value; }
        }

        public bool IsEncrypt
        {
            get { return this.storage.IsEncrypt; }
            set { this.storage.IsEncrypt = value; }
        }

        /// <summary>
        /// Enable/Disable logs about processed events
        /// </summary>
        public bool LogEnabled
        {
            get { return this.logEnabled; }
            set { this.logEnabled = value; }
        }

        public string CurrentSessionId { get { return this.sessionId; } }
        public string LastSessionId { get { return storage.LastSessionId; } }
        public int LastEventOrder { get { return storage.LastEventOrder; } }

        public static string GetRandomString(int length)
        {
            var result = new StringBuilder();
            var random = new Random();
            for (var i = 0; i < length; i++)
            {
                var index = random.Next(0, symbols.Length - 1);
                result.Append(symbols[index]);
            }
            return result.ToString();
        }

        /// <summary>
        /// Attributes an event to the session stored by the last save. It uses the current counter
        /// and advances it afterwards, so if the stored order was 8, successive calls stamp 8, 9
        /// and 10.
        /// </summary>
        public void AddEventPreviusSession(EventParams eventParams)
        {
            eventParams.session_id = LastSessionId;
            eventParams.event_order = lastEventCount;
            events.Add(eventParams);
            if (LogEnabled)
                storage.SaveLog(SerializeHelper.ToJson(eventParams));
            lastEventCount++;
        }

        public void AddEvent(EventParams eventParams)
        {
            // The counter is incremented before use, so the first event of a session gets order 1.
            // The order starts over after UpdateSessionId resets the counter.
            eventCount++;
            eventParams.session_id = sessionId;
            eventParams.event_order = eventCount;
            events.Add(eventParams);
            if (LogEnabled)
                storage.SaveLog(SerializeHelper.ToJson(eventParams));
        }

        public void UpdateSessionId()
        {
            this.sessionId = GetRandomString(100);
            this.SaveEvents();
            // Reset after saving so that the next AddEvent stamps order 1 under the new id.
            this.eventCount = 0;
        }

        public void SaveEvents(Action callback = null)
        {
            storage.SaveEvents(events, this.sessionId, callback);
            // Clearing right after the call works because storage serializes the pack before it
            // starts its write thread. The buffer is also cleared when storage skips an empty pack
            // or an empty session id.
            events.Clear();
        }

        public List<Action> GetSaveActions()
        {
            return storage.GetSaveActions();
        }
        public void ReadEvents()
        {
            storage.ReadEvents();
        }

        public void SendEvents(Action<Responce> callback = null)
        {
            // Only batches whose paths storage learned through ReadEvents are returned. Each post
            // runs on its own, so the callback fires once per batch as each reply arrives.
            List<RequestData> packs = storage.GetSendData();
            for (int i = 0; i < packs.Count; i++)
            {
                RequestData request = packs[i];
                this.sender.Post(request.postData, (Responce responce) =>
                {
                    // These statuses drop the file before LogResponce runs, so an exception thrown
                    // there does not keep the batch. Any other status leaves the file for a later
                    // SendEvents.
                    if (responce.status == Status.OK || responce.status == Status.NOT_JSON || responce.status == Status.UNKNOWN_ERROR)
                    {
                        storage.RemoveEvents(request.path);
                    }

                    LogResponce(responce);

                    // Reached only when LogResponce did not throw.
                    if (callback != null)
                    {
                        callback(responce);
                    };
                });
            }
        }

        /// <summary>
        /// Turns a reply into log output or an exception. UNKNOWN_ERROR throws at once. An events
        /// array collects each event's invalid field names and error message, and throws as soon as
        /// any event has produced text. An object reply throws with its success flag and message.
        /// </summary>
        private void LogResponce(Responce responce)
        {
            if (responce.status == Status.UNKNOWN_ERROR)
                throw new Exception("Bad responce: " + responce.status + " Code: " + (int)responce.status + " Message: " + responce.message);

            string message = string.Empty;
            if (responce.eventsInfo != null)
            {
                for (int i = 0; i < responce.eventsInfo.events.Count; i++)
                {
                    EventInfo info = responce.eventsInfo.events[i];

                    if (info.InvalidFields != null)
                    {
                        message += info.event_name + ' ';
                        for (int k = 0; k < info.InvalidFields.Length; k++)
                        {
                            message += info.InvalidFields[k] + ' ';
                        }
                    }

                    if (!string.IsNullOrEmpty(info.ErrorMessage))
                    {
                        message += '\n' + info.ErrorMessage + '\n';
                    }

                    // Events with neither invalid fields nor an error message are written to the
                    // Unity log only when logging is on.
                    if (LogEnabled && info.InvalidFields == null && string.IsNullOrEmpty(info.ErrorMessage))
                    {
                        UnityEngine.Debug.Log(info.event_name + " status: " + info.status + " clien_ts: " + info.client_ts);
                    }

                    if (!string.IsNullOrEmpty(message))
                        throw new Exception(message);
                }
            }
            else if (responce.responceInfo != null)
                throw new Exception("Wrong events:  Success: " + responce.responceInfo.success + " Message: " + responce.responceInfo.message);
        }
    }
}
