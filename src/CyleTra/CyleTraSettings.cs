using System.Collections.Generic;
using UnityEngine;

namespace CyleTra
{
    /// <summary>
    /// The milestone events the tracker sends, and whether it logs them.
    /// </summary>
    public class CyleTraSettings : ScriptableObject
    {
        public bool logEnabled;

        public List<TrackerEvent> events = new List<TrackerEvent>();
    }
}
