using System;
using System.Collections.Generic;

namespace Backoffice
{
    /// <summary>
    /// Where batches of backoffice events wait until they are sent.
    /// </summary>
    public interface IBackofficeStorage
    {
        bool IsEncrypt { get; set; }

        string LastSessionId { get; }

        /// <summary>
        /// The order the next event of the last saved session continues with.
        /// </summary>
        int LastEventOrder { get; }

        /// <summary>
        /// The callback is queued in GetSaveActions once the batch is stored.
        /// </summary>
        void SaveEvents(BackofficeEventPack events, string sessionId, Action callback = null);

        List<Action> GetSaveActions();

        void ReadEvents();

        List<RequestData> GetSendData();

        void RemoveEvents(string pack);

        void SaveLog(string log);
    }
}
