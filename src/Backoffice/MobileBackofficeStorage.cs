/*
 * Persists event batches as files and reads them back for sending. SaveEvents serializes a pack on
 * the caller's thread and records the session id and next event order in PlayerPrefs. It then
 * writes the file on a new thread and queues the optional callback for GetSaveActions. ReadEvents
 * scans the session folders into jsonPaths, GetSendData loads each listed file, and RemoveEvents
 * deletes a file once it has been sent. A file written by SaveEvents becomes sendable only after a
 * later ReadEvents has picked up its path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using System.Threading;
using Backoffice.SessionEventParams;

namespace Backoffice
{
    /// <summary>
    /// One file per saved batch under persistentDataPath/backofficeBraredex/&lt;sessionId&gt;/.
    /// PlayerPrefs hold the last session id and the next event order.
    /// </summary>
    public class MobileBackofficeStorage : IBackofficeStorage
    {
        const string sessionIdKey = "BackofficeBraredexSessionHistoryKey";
        const string eventOrderKey = "BackofficeBraredexSessionHistoryEventOrder";

        /// <summary>
        /// Paths of batch files. Only ReadEvents fills this list, and GetSendData and RemoveEvents
        /// share it.
        /// </summary>
        List<string> jsonPaths = new List<string>();
        /// <summary>
        /// Returned to the caller by reference and never cleared here, so actions stay in it until
        /// the caller removes them.
        /// </summary>
        List<Action> m_SaveActions = new List<Action>();
        /// <summary>
        /// Filled from save threads under m_SaveActionsLock; only GetSaveActions drains it.
        /// </summary>
        List<Action> m_PendingSaveActions = new List<Action>();
        readonly object m_SaveActionsLock = new object();

        public bool IsEncrypt { get; set; }
        
        public string LastSessionId
        {
            get { return PlayerPrefs.HasKey(sessionIdKey) ? PlayerPrefs.GetString(sessionIdKey) : string.Empty; }
        }

        public int LastEventOrder
        {
            get { return PlayerPrefs.HasKey(eventOrderKey) ? PlayerPrefs.GetInt(eventOrderKey) : 0; }
        }

        public MobileBackofficeStorage()
        {
            // Scanning here also creates the root folder. SaveLog relies on that folder existing,
            // because it writes into it without creating it.
            ReadEvents();
        }

        public List<Action> GetSaveActions()
        {
            lock (m_SaveActionsLock)
            {
                m_SaveActions.AddRange(m_PendingSaveActions);
                m_PendingSaveActions.Clear();
            }
            return m_SaveActions;
        }

        /// <summary>
        /// Сохранение пачки событий
        /// </summary>
        /// <param name="pack">пачка событий</param>
        /// <param name="sessionId">идентификатор сессии</param>
        public void SaveEvents(BackofficeEventPack pack, string sessionId, Action callback = null)
        {
            // An empty pack or a missing session id gives no file, no PlayerPrefs change and no
            // callback.
            if (pack.Count == 0 || string.IsNullOrEmpty(sessionId))
                return;

            // Serialized before the thread starts, so the caller may clear the pack as soon as
            // this method returns.
            var postData = SerializeHelper.ToJson(pack.ToArray());
            string path = GetPath("backofficeBraredex");

            // Stores one past the last event's order. A pack ending at order 7 stores 8, which
            // Analytics reads at startup as the first order for previous-session events.
            PlayerPrefs.SetInt(eventOrderKey, pack[pack.Count - 1].event_order + 1);
            PlayerPrefs.SetString(sessionIdKey, sessionId);
            PlayerPrefs.Save();

            // File I/O runs on a new thread. The callback is queued, not invoked; that thread adds it
            // to m_PendingSaveActions, which GetSaveActions moves into m_SaveActions.
            Thread thread = new Thread(() =>
            {
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                string sessionPath = path + '/' + sessionId;

                if (!Directory.Exists(sessionPath))
                    Directory.CreateDirectory(sessionPath);

                // The file name comes from local time down to ten-thousandths of a second. The
                // extension added below tells GetEventPack how to decode the file.
                var filePath = sessionPath + '/' + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss_ffff");

                if (IsEncrypt)
                    File.WriteAllBytes(filePath + ".dat", SerializeHelper.Encrypt(postData));
                else
                    File.WriteAllText(filePath + ".json", postData);

                if (callback != null)
                {
                    // The save thread only queues the callback; whoever drains GetSaveActions
                    // decides which thread runs it.
                    lock (m_SaveActionsLock)
                        m_PendingSaveActions.Add(callback);
                }
            });

            thread.Start();
        }
        /// <summary>
        /// Чтение всех событий
        /// </summary>
        public void ReadEvents()
        {
            var path = GetPath("backofficeBraredex");
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            // Only files inside session subfolders are collected, so debuglog.json in the root
            // folder is never sent. Every file there is listed whatever its extension, and the
            // Contains check keeps repeated scans from adding duplicates.
            var sessions = Directory.GetDirectories(path);

            foreach (var session in sessions)
            {
                var files = Directory.GetFiles(session);
                foreach (var fileName in files)
                {
                    string json = fileName;
                    if (!jsonPaths.Contains(json))
                        jsonPaths.Add(json);
                }
            }
        }
        /// <summary>
        /// Deletes a sent batch file, and also its session folder when that leaves the folder
        /// empty. The path leaves jsonPaths only in that case. A path still listed for a deleted
        /// file reads back as empty and GetSendData skips it.
        /// </summary>
        public void RemoveEvents(string pack)
        {
            var file = new FileInfo(pack);
            var directory = file.Directory;
            file.Delete();
            if (directory.Exists)
            {
                if (directory.GetFiles().Length == 0)
                {
                    directory.Delete();
                    jsonPaths.Remove(pack);
                }
            }
        }
        public string GetEventPack(string jsonPath)
        {
            // A missing file yields an empty string rather than an exception.
            string message = string.Empty;
            if (File.Exists(jsonPath))
            {
                var file = new FileInfo(jsonPath);
                message = file.Extension == ".dat" ? SerializeHelper.Decrypt(File.ReadAllBytes(jsonPath)) : File.ReadAllText(jsonPath);
            }
            return message; 
        }

        /// <summary>
        /// Keeps debuglog.json a JSON array by cutting off the closing bracket and appending. With
        /// "[a]" on disk, logging b writes "[a,b]". A missing or empty file starts a new
        /// one-element array.
        /// </summary>
        public void SaveLog(string log)
        {
            string path = GetPath("backofficeBraredex", "debuglog.json");

            if (!File.Exists(path))
            {
                File.WriteAllText(path, '[' + log + ']');
            }
            else
            {
                var message = File.ReadAllText(path);

                if (!string.IsNullOrEmpty(message))
                {
                    message = message.Substring(0, message.Length - 1);
                    message += ',' + log + ']';
                    File.WriteAllText(path, message);
                }
                else
                    File.WriteAllText(path, '[' + log + ']');
            }
        }

        /// <summary>
        /// Joins the persistent data path and each folder with '/', so GetPath("x", "y") gives
        /// persistentDataPath/x/y.
        /// </summary>
        string GetPath(params string[] folders)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(Application.persistentDataPath);
            for (int i = 0; i < folders.Length; i++)
            {
                stringBuilder.Append('/');
                stringBuilder.Append(folders[i]);
            }
            return stringBuilder.ToString();
        }

        public List<RequestData> GetSendData()
        {
            List<RequestData> sendDatas = new List<RequestData>();
            for (int i = 0; i < jsonPaths.Count; i++)
            {
                var jsonPath = jsonPaths[i];
                var pack = GetEventPack(jsonPath);
                
                // Empty content, from a missing or empty file, produces no request.
                if (!string.IsNullOrEmpty(pack))
                {
                    sendDatas.Add(new RequestData(jsonPath, pack));
                }
            }
            return sendDatas;
        }
    }
}
