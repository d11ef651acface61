using System;
using UnityEngine;

namespace Tooltips
{
    /// <summary>
    /// A hint shown once, on a return from match-3, after the player reaches a level: it opens the
    /// window named windowId.
    /// </summary>
    public class Tooltip : ScriptableObject
    {
        [Serializable]
        public class LevelInfo
        {
            public Match3Engine.Match3Type match3Type = Match3Engine.Match3Type.Default;
            public string match3TypeKey = string.Empty;
            public int match3Level;
        }

        public string key;
        public string windowId;
        public LevelInfo levelInfo = new LevelInfo();

        private string ShownKey
        {
            get { return "Tooltip." + key; }
        }

        public bool WasShown
        {
            get { return PlayerPrefs.GetInt(ShownKey, 0) == 1; }
        }

        /// <summary>
        /// Ready once the player's level of the tooltip's match-3 type is past its level.
        /// </summary>
        public virtual bool IsReady()
        {
            if (WasShown)
                return false;
            int level = MonoSingleton<GameController>.Instance.GetMatch3Level(levelInfo.match3TypeKey, levelInfo.match3Type);
            return level > levelInfo.match3Level;
        }

        public virtual void Show()
        {
            PlayerPrefs.SetInt(ShownKey, 1);
            PlayerPrefs.Save();
            if (string.IsNullOrEmpty(windowId))
                return;
            UIBaseWindow window = MonoSingleton<UIMainController>.Instance.GetWindow(windowId);
            if (window != null)
                window.OpenWindowInQueue();
        }
    }
}
