/*
 * Special event that keeps tournament state in step with the server. Init, UpdateEvent, the
 * notification timer and ShowPopup each request the tournament list, and Busy lets only one
 * request be pending at a time. Each reply updates the configured part for an active tournament or
 * queues a cloned part for an ended one. Queued parts are completed one at a time. Their ids are
 * kept in m_ProcessedPartsSaveData, which Save and Load carry, so a part whose completion began
 * before a reload takes the other ProcessComplete path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "SpecialEvent/TournamentItem")]
public class TournamentEventItem : SpecialEventItem
{
    public enum TournamentStatus
    {
        active = 0,
        end = 1,
        taken = 2,
    }

    public enum TournamentType
    {
        day = 0,
        week = 1,
        month = 2,
    }

    /// <summary>
    /// Ids of ended parts whose completion has started; Save and Load carry this list.
    /// </summary>
    [System.NonSerialized]
    protected List<TournamentPart.TournamentProcessData> m_ProcessedPartsSaveData = new List<TournamentPart.TournamentProcessData>();

    [System.NonSerialized]
    protected List<TournamentPart> m_ProcessedParts = new List<TournamentPart>();

    [System.NonSerialized]
    private bool m_PartProcessing;

    public override void Init()
    {
        base.Init();
        UpdateTournaments();
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();
        UpdateTournaments();
    }

    public override void NotificationTimerEnd()
    {
        base.NotificationTimerEnd();
        UpdateTournaments();
    }

    public void UpdateTournaments()
    {
        // OnGotTournaments clears Busy before it checks the reply status, so a failed reply still
        // allows the next request.
        if (Busy)
            return;
        Busy = true;
        GameServer.Instance.GetTournaments(OnGotTournaments);
    }

    /// <summary>
    /// A non-Ok reply or an empty list changes nothing and fires no update event.
    /// </summary>
    public void OnGotTournaments(Tournaments.Network.TournamentsResponce responce)
    {
        Busy = false;
        if (responce.Status != GameServerResponseStatus.Ok)
            return;
        Tournaments.Network.UserTournamentData[] tournaments = responce.data;
        if (tournaments != null && tournaments.Length > 0)
        {
            UpdateTournamentsByData(tournaments);
            ProcessParts();
            OnUpdateEventCall();
        }
    }

    protected void UpdateTournamentsByData(Tournaments.Network.UserTournamentData[] tournaments)
    {
        foreach (Tournaments.Network.UserTournamentData tournament in tournaments)
            AddOrUpdateProcessPart(tournament);
    }

    /// <summary>
    /// The type and st strings are parsed by enum name, for example "week" and "end", and
    /// Enum.Parse throws on any other name. An active tournament updates the configured part in
    /// place. An ended one is cloned into the queue unless a part with the same id is already
    /// queued, so repeated replies add no duplicates. A taken tournament is ignored.
    /// </summary>
    public void AddOrUpdateProcessPart(Tournaments.Network.UserTournamentData tournamentData)
    {
        TournamentType type = (TournamentType) System.Enum.Parse(typeof(TournamentType), tournamentData.type);
        TournamentStatus status =
            (TournamentStatus) System.Enum.Parse(typeof(TournamentStatus), tournamentData.st);
        TournamentPart currentPart = null;
        switch (status)
        {
            case TournamentStatus.active:
                currentPart = GetTournamentPartByType(type);
                break;
            case TournamentStatus.end:
                currentPart = m_ProcessedParts.Find(x => x.Id == tournamentData.id);
                if (currentPart == null)
                {
                    currentPart = GetTournamentCopyPartByType(type);
                    m_ProcessedParts.Add(currentPart);
                }
                break;
            case TournamentStatus.taken:
                break;
        }

        if (currentPart != null)
            currentPart.InitializeByData(tournamentData, status);
    }

    /// <summary>
    /// Completes only the head of the queue. A failure clears the processing flag but leaves the
    /// part queued, so the next call retries it. An id already in the save data means completion
    /// began earlier, so it is not recorded a second time.
    /// </summary>
    public virtual void ProcessParts()
    {
        if (m_ProcessedParts.Count == 0 || m_PartProcessing)
            return;
        TournamentPart part = m_ProcessedParts[0];
        m_PartProcessing = true;
        part.OnProcessFailed = p => m_PartProcessing = false;
        if (HasPartInProcess(part.Id))
            part.ProcessComplete(NextProcessPart, false);
        else
        {
            m_ProcessedPartsSaveData.Add(new TournamentPart.TournamentProcessData(part.Id));
            part.ProcessComplete(NextProcessPart);
        }
    }

    protected bool HasPartInProcess(string id)
    {
        int index = m_ProcessedPartsSaveData.FindIndex(x => x.id == id);
        return index != -1;
    }

    protected void RemoveSavePart(string id)
    {
        // Removal relies on TournamentProcessData comparing equal to a freshly built value that
        // holds the same id.
        m_ProcessedPartsSaveData.Remove(new TournamentPart.TournamentProcessData(id));
    }

    /// <summary>
    /// Destroys the finished clone, drops it from the save data and the queue, then starts the next
    /// part, so the queue drains one part per completion callback.
    /// </summary>
    protected void NextProcessPart(TournamentPart previousPart)
    {
        Destroy(previousPart);
        RemoveSavePart(previousPart.Id);
        m_ProcessedParts.Remove(previousPart);
        m_PartProcessing = false;
        ProcessParts();
    }

    public override void ShowPopup()
    {
        base.ShowPopup();
        UpdateTournaments();
    }


    /// <summary>
    /// Adds the scores to each tournament part right away. When the server answers Ok, parts are
    /// refreshed from its data, but ProcessParts is not started from here.
    /// </summary>
    public void AddScores(int scores)
    {
        AddOfflineScores(scores);
        GameServer.Instance.AddTournamentScore(scores, x =>
        {
            if (x.Status == GameServerResponseStatus.Ok)
                UpdateTournamentsByData(x.data);
        });
    }

    private void AddOfflineScores(int scores)
    {
        for (int i = 0; i < parts.Count; i++)
        {
            TournamentPart part = parts[i] as TournamentPart;
            if (part != null)
                part.Scores += scores;
        }
    }

    public override EventData.SEvent GetSaveData()
    {
        return new EventData.STournamentEvent();
    }

    public TournamentPart GetTournamentPartByType(TournamentType type)
    {
        foreach (EventPart eventPart in parts)
        {
            TournamentPart tournamentPart = eventPart as TournamentPart;
            if (tournamentPart != null && tournamentPart.type == type)
                return tournamentPart;
        }

        return null;
    }

    public TournamentPart GetTournamentCopyPartByType(TournamentType type)
    {
        foreach (EventPart eventPart in parts)
        {
            TournamentPart tournamentPart = eventPart as TournamentPart;
            if (tournamentPart != null && tournamentPart.type == type)
            {
                TournamentPart copy = tournamentPart.Clone() as TournamentPart;
                return copy;
            }
        }

        return null;
    }

    /// <summary>
    /// Clears ps before base.Save and stores a reference to the live processing list in tpd.
    /// </summary>
    public override void Save(EventData.SEvent sEventData)
    {
        EventData.STournamentEvent saveData = sEventData as EventData.STournamentEvent;
        saveData.ps.Clear();
        saveData.tpd = m_ProcessedPartsSaveData;
        base.Save(sEventData);
    }

    /// <summary>
    /// Replaces the processing list with the saved one before base.Load; m_ProcessedParts is not
    /// restored here.
    /// </summary>
    public override void Load(EventData.SEvent sEventData)
    {
        EventData.STournamentEvent saveData = sEventData as EventData.STournamentEvent;
        m_ProcessedPartsSaveData = saveData.tpd;
        base.Load(sEventData);
    }
}
