using System.Collections.Generic;
using UnityEngine;

namespace LogSystem
{
    /// <summary>
    /// Keeps the latest log lines of the run from launch on, so a player's issue report can send
    /// them to the game server.
    /// </summary>
    public class LogManager
    {
        private const int MaxLines = 200;

        private static LogManager s_Instance;

        private readonly Queue<string> m_Lines = new Queue<string>();

        public static LogManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new LogManager();
                }
                return s_Instance;
            }
        }

        private LogManager()
        {
            Application.logMessageReceived += OnLogMessageReceived;
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void StartCollecting()
        {
            LogManager instance = Instance;
        }

        /// <summary>
        /// Sends the kept lines as a "log" event of the game server's tracking.
        /// </summary>
        public void UploadToServer()
        {
            JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("type", "log");
            json.AddFieldEscaped("log", string.Join("\n", m_Lines));
            json.AddField("level", MonoSingleton<GameController>.Instance.GetMatch3Level());
            json.AddField("time", DateTimeUtils.GetCurrentTimeInMs());
            GameServer.Instance.TrackEvent(json);
        }

        private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            string line = type + ": " + condition;
            if ((type == LogType.Exception || type == LogType.Error) && !string.IsNullOrEmpty(stackTrace))
            {
                line += "\n" + stackTrace;
            }
            m_Lines.Enqueue(line);
            while (m_Lines.Count > MaxLines)
            {
                m_Lines.Dequeue();
            }
        }
    }
}
