/*
 * Tournament popup with one tab per tournament type, each tab showing that tournament's
 * leaderboard in the users container. OnInit builds, once, a Tournament wrapper for each tab whose
 * type the event item has. A wrapper fetches its board, caches it, and passes it to
 * UpdateLeaderBoard only while its tab is active. OpenTab switches visuals, active flags and the
 * container, while the timer and rewards read the current tab's part. UpdateElements drops every
 * cached board and reopens the last tab, which forces new requests.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Tournaments.Network;

public class UITournamentPopup : UISpecialEventPopup
{
    [Header("Tournament Popup")]
    public Image mask;

    [Serializable]
    public class Tab
    {
        public TournamentEventItem.TournamentType tournamentType;
        [Header("Components")]
        public GameObject disabled;
        public GameObject enabled;

        [Header("Sprites")]
        public Sprite maskSprite;

        public void SetActive(bool value, UITournamentPopup popup)
        {
            disabled.gameObject.SetActive(!value);
            enabled.gameObject.SetActive(value);
            if (value)
            {
                popup.mask.sprite = maskSprite;
            }
        }
    }

    /// <summary>
    /// Request state for one tab. waiting blocks a second request while one is pending, and updated
    /// means leaderBoard holds a usable answer.
    /// </summary>
    public class Tournament
    {
        public readonly TournamentPart part;
        public TournamentLeaderBoardData leaderBoard;
        public bool active;
        public bool updated;
        public bool waiting;
        UITournamentPopup popup;

        public Tournament(TournamentPart part, UITournamentPopup popup)
        {
            this.part = part;
            this.popup = popup;
        }

        public void GetLeaderBoard()
        {
            if (!updated)
            {
                if (!waiting)
                {
                    waiting = true;
                    part.GetLeaderBoard(OnGotLeaderBoard);
                }
            }
            else
            {
                popup.UpdateLeaderBoard(leaderBoard);
            }
        }

        void OnGotLeaderBoard(TournamentLeaderBoardData leaderBoardData)
        {
            // A null answer leaves updated false, so the next GetLeaderBoard asks again. The null
            // is still passed to an active tab, where UpdateLeaderBoard shows the error panel.
            waiting = false;
            if (leaderBoardData != null)
            {
                updated = true;
                leaderBoard = leaderBoardData;
            }
            if (active)
            {
                popup.UpdateLeaderBoard(leaderBoardData);
            }
        }
    }
    
    public Tournaments.UI.UITournamentUsersContainer usersContainer;
    public GameObject waiting;
    public GameObject somethingWentWrong;
    public Tab[] tabs = new Tab[3];

    TournamentEventItem m_tornament;
    Tournament[] tounaments;
    int m_lastTab;

    public bool useTestData;

    protected override void CreateWindow()
    {
        base.CreateWindow();
    }

    protected override void OnInit(SpecialEventItem specialEvent)
    {
        var tournament = specialEvent as TournamentEventItem;
        // The wrappers are built only on the first init. Index i of tounaments matches tabs[i],
        // and an entry stays null when the event has no part of that type.
        if (m_tornament == null)
        {
            m_tornament = tournament;
            tounaments = new Tournament[tabs.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                TournamentPart tPart = tournament.GetTournamentPartByType(tabs[i].tournamentType);
                if (tPart)
                    tounaments[i] = new Tournament(tPart, this);
            }
        }
        base.OnInit(specialEvent);
    }

    public void ShowInfo()
    {
        UIPopupWindow popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIPopupWindow>("TournamentHelperPopup");
        MonoSingleton<AnalyticsController>.Instance.TrackTournamentClickOn(new TrackTournamentData()
        {
            tour_leaderb = false,
            levelId = MonoSingleton<GameController>.Instance.GetMatch3Level(string.Empty, Match3Engine.Match3Type.Default),
            levelMatId = MonoSingleton<GameController>.Instance.GetMatch3Level("Materials", Match3Engine.Match3Type.Additional),
            hint = true
        });
        popup.OpenPopup();
    }

    public override void InitElements()
    {
        StartTimer();
    }

    public override void UpdateElements()
    {
        for (int i = 0; i < tounaments.Length; i++)
        {
            if (tounaments[i] != null)
            {
                tounaments[i].updated = false;
            }
        }
        OpenTab(m_lastTab);
    }

    protected override void StartTimer()
    {
        if (timerTextElement == null)
        {
            return;
        }
        base.StartTimer();
    }

    protected override int GetSecondsLeft()
    {
        if (tounaments[m_lastTab] == null)
        {
            return base.GetSecondsLeft();
        }

        return tounaments[m_lastTab].part.GetSecondsLeft();
    }

    public void UpdateLeaderBoard(TournamentLeaderBoardData leaderBoardData)
    {
        // Test mode replaces whatever arrived with 100 generated users.
        if (useTestData)
        {
            leaderBoardData = Tournaments.UI.UITournamentTestUsersData.NewTestData(100);
        }
        ShowWaiting(false);
        if(leaderBoardData!=null)
            usersContainer.SetData(leaderBoardData);
        else
            ShowSomethingWentWrong(true);
    }

    public void OpenTab(int tab)
    {
        usersContainer.Clear();
        // The tab index also serves as the container's type, which picks the rank sprites and is
        // read by GetReward.
        usersContainer.currentType = tab;
        // The old tab is hidden before the new one is shown, so reopening the same tab leaves it
        // enabled.
        tabs[m_lastTab].SetActive(false, this);
        tabs[tab].SetActive(true, this);
        if (tounaments[m_lastTab] != null)
            tounaments[m_lastTab].active = false;
        if (tounaments[tab] != null)
        {
            tounaments[tab].active = true;
            tounaments[tab].GetLeaderBoard();
        }
        // The waiting panel shows only while a request for this tab is pending. A cached board has
        // already been drawn by GetLeaderBoard.
        ShowWaiting(tounaments[tab] != null && tounaments[tab].waiting);
        ShowSomethingWentWrong(false);
        m_lastTab = tab;
    }

    public void ShowWaiting(bool state)
    {
        waiting.SetActive(state);
    }

    public void ShowSomethingWentWrong(bool state)
    {
        somethingWentWrong.SetActive(state);
    }

    /// <summary>
    /// The reward of a place in the tournament of the tab whose board is shown; null past the last
    /// rewarded place.
    /// </summary>
    public Products.ProductsPack GetReward(int rank)
    {
        return tounaments[usersContainer.currentType].part.GetReward(rank);
    }

    public void ShowRewardTooltip(Tournaments.UI.UITournamentUser user)
    {
        var tooltip = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardTooltipPopup>("RewardTooltip");
        if (tooltip)
        {
            // Uses the reward for the row's own rank in the current tab's tournament and places
            // the tooltip at the row's reward icon.
            tooltip.SetData(tounaments[m_lastTab].part.GetReward(user.Origin.rank).Products, user.rewardIcon.transform.position);
            tooltip.OpenWindow();
        }
    }

    public void UseTestDataTrigger()
    {
        useTestData = !useTestData;
    }
}
