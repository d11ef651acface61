using UnityEngine;

namespace Tournaments.UI
{
    /// <summary>
    /// The player's own row, floating over the list: it follows the player's row in the list and
    /// sticks to the top or bottom edge of the view while that row is scrolled out of it.
    /// </summary>
    public class UITournamentUserSelf : UITournamentUser
    {
        [System.NonSerialized]
        public Transform target;

        /// <summary>
        /// The visible area of the list.
        /// </summary>
        public RectTransform viewport;

        private static readonly Vector3[] s_Corners = new Vector3[4];

        public void UpdatePos()
        {
            if (target == null)
            {
                return;
            }
            Vector3 position = transform.position;
            position.y = target.position.y;
            if (viewport != null)
            {
                // Corners are bottom-left, top-left, top-right, bottom-right.
                viewport.GetWorldCorners(s_Corners);
                position.y = Mathf.Clamp(position.y, s_Corners[0].y, s_Corners[1].y);
            }
            transform.position = position;
        }

        private void LateUpdate()
        {
            UpdatePos();
        }
    }
}
