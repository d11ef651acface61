/*
 * Tournament notification whose countdown follows the tournament part chosen by the inspector
 * type. It falls back to the base event timer when the item has no part of that type. Each event
 * update refreshes the part first and then starts the timer, but only if a timer element or
 * updater exists and time remains. Selecting it sends an analytics event marked as a leaderboard
 * click, not a hint, before the base selection runs.
 */
using UnityEngine;

public class UITournamentNotification : UIEventNotification
{
	public TournamentEventItem.TournamentType type;
	
	protected TournamentPart m_TournamentPart;
	
	protected TournamentEventItem m_TournamentEventItem
	{
		get { return m_Item as TournamentEventItem; }
	}
	
	protected override void OnUpdateEvent()
	{
        UpdatePart();
		UpdateTimerElemets();
	}
    
    protected void UpdatePart()
    {
        if(m_TournamentEventItem != null)
            m_TournamentPart = m_TournamentEventItem.GetTournamentPartByType(type);
    }

    protected override void UpdateTimerElemets()
    {
        if (timerTextElement == null && timerUpdater == null)
        {
            return;
        }

        if (GetSecondsLeft() <= 0)
        {
            return;
        }
        
        StartTimer();
    }

    protected override int GetSecondsLeft()
    {
        if(m_TournamentPart == null)
            return base.GetSecondsLeft();

        return m_TournamentPart.GetSecondsLeft();
    }

    public override void OnSelect()
    {
        MonoSingleton<AnalyticsController>.Instance.TrackTournamentClickOn(new TrackTournamentData()
        {
            tour_leaderb = true,
            levelId = MonoSingleton<GameController>.Instance.GetMatch3Level(string.Empty, Match3Engine.Match3Type.Default),
            levelMatId = MonoSingleton<GameController>.Instance.GetMatch3Level("Materials", Match3Engine.Match3Type.Additional),
            hint = false
        });

        base.OnSelect();
    }
}
