/*
 * Tracks the level's hidden pictures. Initialize takes every Gnome cached on the field. While the
 * session plays, Update runs each frame and collects any picture with no grass left over it. The
 * level is complete once no picture remains covered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// The hidden pictures of a level: each is collected as soon as the grass over it is gone.
    /// Complete once every picture is found.
    /// </summary>
    public class HiddenElemMiniLogic : LevelMiniLogic
    {
        private readonly List<Gnome> _gnomes = new List<Gnome>();

        public int NeedCollectCount
        {
            get { return _gnomes.Count; }
        }

        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);
            _gnomes.Clear();
            List<Gnome> cached = FieldAssistant.main.GetCachedItems<Gnome>();
            if (cached != null)
            {
                _gnomes.AddRange(cached);
            }
            // A level without pictures is complete at once, so Update returns before its loop.
            _complete = _gnomes.Count == 0;
        }

        private void Update()
        {
            if (_complete || !SessionAssistant.IsPlaying)
            {
                return;
            }

            bool all = true;
            foreach (Gnome gnome in _gnomes)
            {
                // A destroyed or already collected picture counts as found, so it never keeps the
                // level open.
                if (!gnome || gnome.Collected)
                {
                    continue;
                }
                if (gnome.IsUncovered())
                {
                    gnome.Collect();
                }
                else
                {
                    all = false;
                }
            }
            // A picture collected in this same pass leaves all true, so the last uncovering
            // completes the level on that frame.
            _complete = all;
        }
    }
}
