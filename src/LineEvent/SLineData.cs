using System;

namespace LineEvent
{
    /// <summary>
    /// A match-3 level set, by type and key, that counts for the line event.
    /// </summary>
    [Serializable]
    public struct SLineData
    {
        public Match3Engine.Match3Type type;
        public string key;
    }
}
