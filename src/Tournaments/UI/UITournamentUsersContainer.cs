/*
 * Fills a scrolling leaderboard with pooled row panels and loads avatar pictures lazily for rows
 * near the visible area. SetData returns old rows to the pool, lays out one row per entry, mirrors
 * the player's own entry in a separate self panel and scrolls to the player's row. Every scroll
 * change works out a band of rows around the centre and calls GetAvatar for each. Downloads go
 * through a coroutine queue, and results are cached by user id in avatars, so a reused panel is
 * filled without a new request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Tournaments.Network;

namespace Tournaments.UI
{
    public class UITournamentUsersContainer : MonoBehaviour
    {
        public ScrollRect scrollrect;
        public UITournamentUser templateUser;
        public UITournamentUserSelf selfPanel;

        public float userHeight;
        public int usersPerScreen;

        [System.NonSerialized]
        public int currentType;

        public SpriteArraySO[] rankSpritesByType;

        /// <summary>
        /// Cache entry for one user's avatar. Until the download finishes, it remembers the last
        /// panel that asked for it. SetSprite fills that panel only if the panel still shows the
        /// same user id, because pooled panels can be rebound to another entry in the meantime.
        /// </summary>
        public class SpriteRequestResponse
        {
            private Sprite m_sprite;
            private UITournamentUser m_user;
            private int m_id;

            public SpriteRequestResponse(UITournamentUser user)
            {
                m_user = user;
                m_id = user.Origin.id;
            }

            public void GetSprite(UITournamentUser user)
            {
                if(m_sprite != null)
                {
                    user.avatar.sprite = m_sprite;
                }
                else
                {
                    m_user = user;
                }
            }

            public void SetSprite(Sprite sprite)
            {
                m_sprite = sprite;
                if (m_user && m_user.Origin.id == m_id)
                {
                    m_user.avatar.sprite = m_sprite;
                }
            }
        }

        public Dictionary<int, SpriteRequestResponse> avatars = new Dictionary<int, SpriteRequestResponse>();
        List<UITournamentUser> m_userPanels = new List<UITournamentUser>();

        private TournamentLeaderBoardData m_leaderBoardData;
        private ObjectsPool<UITournamentUser> m_elementsPool;
        private CoroutineQueue m_requestsQueue;

        private int m_count;
        private int m_selfPos;
        private int m_capacity;

        private static readonly string IMG_URL = "https://graph.facebook.com/{0}/picture?height=64&width=64";

        private static readonly Vector2 pivot = new Vector2(0.5f, 0.5f);

        void Awake()
        {
            m_elementsPool = new ObjectsPool<UITournamentUser>(templateUser, transform);
            m_requestsQueue = new CoroutineQueue(5, n => StartCoroutine(n));
            scrollrect.onValueChanged.AddListener(OnScrollValueChanged);
        }

        public void SetData(TournamentLeaderBoardData data)
        {
            Clear();
            m_leaderBoardData = data;
            TournamentUserLeaderBoardData[] users = data.list;
            m_count = users.Length;

            for (int i = 0; i < m_count; i++)
            {
                var user = m_elementsPool.Pop();

                // A position is set only the first time an index is reached, and m_capacity counts
                // the rows placed so far. Panels popped for lower indices keep whatever position
                // they already had.
                if (m_capacity <= i)
                {
                    m_capacity++;
                    user.transform.localPosition = new Vector3(0, -i * userHeight, 0);
                }
                
                m_userPanels.Add(user);
                user.rankSprites = rankSpritesByType[currentType];
                user.Origin = users[i];
                user.gameObject.SetActive(true);
                if (!users[i].mine)
                {
                    user.Origin = users[i];
                }
                else
                {
                    m_selfPos = i;
                    selfPanel.gameObject.SetActive(true);
                    selfPanel.rankSprites = rankSpritesByType[currentType];
                    selfPanel.Origin = users[i];
                    selfPanel.target = user.transform;
                    // The player's avatar goes to the self panel instead of the list row, so the
                    // row is marked as not needing one.
                    user.needAvatar = false;
                    selfPanel.needAvatar = true;
                    GetAvatar(selfPanel);
                }
            }

            scrollrect.content.sizeDelta = new Vector2(0, userHeight * m_count);
            ScrollToSelf();
            selfPanel.UpdatePos();
        }

        public void Clear()
        {
            var count = m_userPanels.Count;
            for (int i = count - 1; i >= 0; i--)
            {
                m_userPanels[i].gameObject.SetActive(false);
                m_elementsPool.Push(m_userPanels[i]);
            }
            m_count = 0;
            m_userPanels.Clear();
            selfPanel.gameObject.SetActive(false);
        }

        public void ScrollToSelf(bool force = true)
        {
            var value = 0f;
            if (m_count > usersPerScreen)
            {
                // Normalized position 1 is the top. With 11 rows and the player at index 5, this
                // gives 1 - 5/10 = 0.5. When all rows fit on one screen, the scroll is left alone
                // and 0 is passed on, which still covers every row.
                value = 1f - (float)m_selfPos / (m_count - 1f);
                scrollrect.verticalNormalizedPosition = (1f - (float)m_selfPos / (m_count - 1f));
            }
            OnScrollValueChanged(value);
        }

        public void GetAvatar(UITournamentUser user)
        {
            // needAvatar is cleared first, so a panel asks only once each time the flag is set.
            // Entries with no fb id never request a picture.
            if (user.needAvatar)
            {
                user.needAvatar = false;
                if (!string.IsNullOrEmpty(user.Origin.fb))
                {
                    if (avatars.ContainsKey(user.Origin.id))
                    {
                        avatars[user.Origin.id].GetSprite(user);
                    }
                    else
                    {
                        GetUserSprite(user);
                    }
                }
            }
        }

        public void OnScrollValueChanged(Vector2 value)
        {
            OnScrollValueChanged(value.y);
        }

        public void OnScrollValueChanged(float value)
        {
            // Turns the normalized position back into a row index and widens it by usersPerScreen
            // on each side. With 20 rows and usersPerScreen 6, value 1 gives center 0 and rows 0
            // to 6. Value 0.5 gives center 9 and rows 3 to 15.
            var center = Mathf.FloorToInt((value - 1) * (m_count - 1) * -1);
            var half = Mathf.Max(0, center - usersPerScreen);
            var toHalf = Mathf.Min(m_count, center + usersPerScreen + 1);

            for (int i = half; i < toHalf; i++)
            {
                GetAvatar(m_userPanels[i]);
            }
        }

        void GetUserSprite(UITournamentUser user)
        {
            var response = new SpriteRequestResponse(user);
            // The entry is added before the download starts, so later requests for the same id
            // reuse it instead of starting another download.
            avatars.Add(user.Origin.id, response);
            m_requestsQueue.Run(GetUserSpriteCoroutine(user, response));
        }

        IEnumerator GetUserSpriteCoroutine(UITournamentUser user, SpriteRequestResponse response)
        {
            var www = UnityWebRequestTexture.GetTexture(string.Format(IMG_URL, user.Origin.fb));
            yield return www.Send();

            // On a network error no sprite is set. The cached entry stays empty and is not
            // requested again.
            if (!www.isNetworkError)
            {
                var tex = DownloadHandlerTexture.GetContent(www);
                var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), pivot);
                response.SetSprite(sprite);
            }
        }
    }
}
