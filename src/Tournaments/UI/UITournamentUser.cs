using TMPro;
using Tournaments.Network;
using UnityEngine;
using UnityEngine.UI;

namespace Tournaments.UI
{
    /// <summary>
    /// One leaderboard row: rank, name and score. Ranks 1 to 3 show their rank sprite instead of the
    /// number. A new user marks the row as needing its avatar, which the container loads.
    /// </summary>
    public class UITournamentUser : UIObject<TournamentUserLeaderBoardData>
    {
        public TMP_Text nameText;
        public TMP_Text scoreText;
        public TMP_Text rankText;
        public Image rankIcon;
        public Image avatar;
        public Image rewardIcon;
        public Sprite defaultAvatar;

        [System.NonSerialized]
        public SpriteArraySO rankSprites;

        [System.NonSerialized]
        public bool needAvatar;

        protected override void OnOriginSet()
        {
            needAvatar = true;
            if (avatar != null)
            {
                avatar.sprite = defaultAvatar;
            }
            if (nameText != null)
            {
                nameText.text = Origin.name;
            }
            if (scoreText != null)
            {
                scoreText.text = Origin.score.ToString(TournamentConstants.SIX_SIGNS_FORMAT);
            }
            SetRank(Origin.rank);
            if (rewardIcon != null)
            {
                // Only a place that the shown tournament rewards has a reward to show.
                rewardIcon.gameObject.SetActive(GetComponentInParent<UITournamentPopup>().GetReward(Origin.rank) != null);
            }
        }

        /// <summary>
        /// A tap on the row's reward icon shows that place's reward in the popup's tooltip.
        /// </summary>
        public void ShowRewardTooltip()
        {
            GetComponentInParent<UITournamentPopup>().ShowRewardTooltip(this);
        }

        private void SetRank(int rank)
        {
            bool withSprite = rankSprites != null && rank >= 1 && rank <= 3 && rank <= rankSprites.array.Length;
            if (rankIcon != null)
            {
                rankIcon.enabled = withSprite;
                if (withSprite)
                {
                    rankIcon.sprite = rankSprites.array[rank - 1];
                }
            }
            if (rankText != null)
            {
                rankText.enabled = !withSprite;
                rankText.text = rank.ToString();
            }
        }
    }
}
