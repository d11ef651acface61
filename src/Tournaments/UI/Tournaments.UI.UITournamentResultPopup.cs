/*
 * Fills the tournament result popup. SetData sets a localized title chosen by tournament type and
 * an overview with the rank inserted. It also fills the score and rank texts, then SetRank picks
 * the rank badge and reward sprite.
 */
using Coffee.UIEffects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Tournaments.UI
{
    public class UITournamentResultPopup : UIPopupWindow
    {
        /// <summary>
        /// Localization keys looked up in the "Tournaments" table.
        /// </summary>
        private const string TITLE_DAY = "Tournament.ResultDay";
        private const string TITLE_WEEK = "Tournament.ResultWeek";
        private const string TITLE_MONTH = "Tournament.ResultMonth";

        private const string OVERVIEW = "Tournament.GetRewardOverview";

        [Header("UITournamentEndPopup")]
        public TMP_Text titleText;
        public TMP_Text overviewText;
        public TMP_Text scoreText;
        public TMP_Text rankText;
        public Image rankIcon;
        public Image rewardIcon;
        [Expanded]
        public SpriteArraySO[] rankSpritesByType;
        [Expanded]
        public SpriteArraySO rewardSprites;
        public Sprite defaultRewardSprite;

        public void SetData(TournamentEventItem.TournamentType type, int scores, int rank)
        {
            titleText.text = Language.Get(TitleKey(type), "Tournaments");
            overviewText.text = string.Format(Language.Get(OVERVIEW, "Tournaments"), rank);
            scoreText.text = scores.ToString();
            rankText.text = rank.ToString();
            SetRank(rank, type);
        }

        /// <summary>
        /// Expects rank to start at 1. Ranks 1 to 3 show a badge from the sprite array for this
        /// type's enum value at index rank - 1, so rank 2 uses element 1, and the rank text is
        /// hidden. With 5 reward sprites, rank 7 gets defaultRewardSprite.
        /// </summary>
        private void SetRank(int rank, TournamentEventItem.TournamentType type)
        {
            if (rank <= 3)
            {
                rankIcon.sprite = rankSpritesByType[(int)type].array[rank - 1];
                rankIcon.enabled = true;
                rankText.enabled = false;
            }
            else
            {
                rankIcon.enabled = false;
                rankText.enabled = true;
            }
            if (rank <= rewardSprites.array.Length) {
                rewardIcon.sprite = rewardSprites.array[rank - 1];
            }
            else {
                rewardIcon.sprite = defaultRewardSprite;
            }
        }

        /// <summary>
        /// Returns null for any type other than day, week or month.
        /// </summary>
        public string TitleKey(TournamentEventItem.TournamentType type)
        {
            switch (type)
            {
                case TournamentEventItem.TournamentType.day:
                    return TITLE_DAY;
                case TournamentEventItem.TournamentType.week:
                    return TITLE_WEEK;
                case TournamentEventItem.TournamentType.month:
                    return TITLE_MONTH;
            }

            return null;
        }
    }
}
