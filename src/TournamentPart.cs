/*
 * Event part that tracks one tournament of a given type. Serialized settings give the type, the
 * reward cutscene and level-based rewards. Runtime fields hold the server's tournament id, status,
 * end time, rank and score. InitializeByData syncs with the server, while Save and Load copy the
 * runtime fields into the tournament save record's part list. ProcessComplete ends the tournament:
 * with a reward it plays the cutscene and then finishes with the server, otherwise it finishes at
 * once. OnSuccessComplete then saves, calls back and sends analytics.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using Products;
using Tournaments.Network;
using UnityEngine;

[Serializable]
[NodeGroup("Tournament")]
public class TournamentPart : EventPart
{
    public TournamentEventItem.TournamentType type;
    public QuestObject cutScene;
    public List<RewardEventData> rewards;

    [NonSerialized] public string Id;
    [NonSerialized] public TournamentEventItem.TournamentStatus Status;
    [NonSerialized] public int EndTime;
    [NonSerialized] public int Position;
    [NonSerialized] public int Scores;
    /// <summary>
    /// The score the server is known to have; Scores minus this value is still unsent.
    /// </summary>
    [NonSerialized] public int PrevScores;

    /// <summary>
    /// Set by ProcessComplete and called only after the server confirms the finish.
    /// </summary>
    private Action<TournamentPart> m_OnSuccessGetReward;
    [NonSerialized] public Action<TournamentPart> OnProcessFailed;

    public override void OnInit()
    {
        
    }

    public int GetSecondsLeft()
    {
        // Negative once EndTime has passed, in the same units as DateTimeUtils.GetCurrentTime.
        return EndTime - DateTimeUtils.GetCurrentTime();
    }

    public virtual void InitializeByData(UserTournamentData data, TournamentEventItem.TournamentStatus status)
    {
        // An empty status string from the server leaves every field as it was.
        if (String.IsNullOrEmpty(data.st))
        {
            return;
        }
        // Same tournament, local score ahead of the server: only the unsent difference is sent.
        // PrevScores 120, Scores 150 sends 30; PrevScores becomes 150 once the server accepts it.
        if (Id == data.id && Scores > data.s)
        {
            // On failure PrevScores is not updated, so the same difference is sent again on the
            // next sync.
            GameServer.Instance.AddTournamentScoreById(Id, Scores - PrevScores, (x) =>
            {
                if (x.Status == GameServerResponseStatus.Ok)
                    PrevScores = Scores;
            });
        }
        else
        {
            // Reached when the id differs or the local score is not above the server's. The
            // server's values replace the local ones, and the status argument is applied only
            // here.
            Id = data.id;
            Status = status;
            EndTime = data.et;
            Position = data.n;
            Scores = data.s;
            PrevScores = data.s;
        }
    }

    public override void Save(EventData.SEvent sEvent)
    {
        base.Save(sEvent);
        // The record must be an STournamentEvent, since its part list is used below. Each part
        // appends its own entry, so parts of different types can share one record.
        EventData.STournamentEvent tournamentEvent = sEvent as EventData.STournamentEvent;
        var part = new EventData.STournamentEvent.STournamentPart();
        part.id = Id;
        part.t = type;
        part.pos = Position;
        part.st = Status;
        part.et = EndTime;
        part.s = Scores;
        part.prevScores = PrevScores;

        tournamentEvent.ps.Add(part);
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);
        EventData.STournamentEvent tournamentEvent = sEvent as EventData.STournamentEvent;
        // The saved entry is matched by this part's type, so each type restores its own values.
        EventData.STournamentEvent.STournamentPart part = tournamentEvent.ps.Find(x => x.t == type);
        Id = part.id;
        type = part.t;
        Position = part.pos;
        Status = part.st;
        EndTime = part.et;
        Scores = part.s;
        PrevScores = part.prevScores;
    }

    public virtual void ProcessComplete(Action<TournamentPart> OnSuccessGetReward, bool withReward = true )
    {
        this.m_OnSuccessGetReward = OnSuccessGetReward;
        // The cutscene path runs only when there is a score and the rank maps to a reward. A score
        // of 0 goes straight to FinishTournament.
        if (withReward && Scores >0 && GetReward() != null)
        {
            PlayCutScene();
        }
        else
        {
            GameServer.Instance.FinishTournament(Id, OnSuccessComplete);
        }
    }

    public virtual ProductsPack GetReward(int level)
    {
        // Rewards are scanned in list order, and the first entry whose level is at least the given
        // one wins. For example, levels 3, 10 and 50 with position 7 give the level-10 pack, while
        // position 60 gives null.
        for (int index = 0; index < rewards.Count; index++)
        {
            var reward = rewards[index];
            if (level <= reward.level)
                return reward.pack;
        }

        return null;
    }

    public virtual ProductsPack GetReward()
    {
        return GetReward(Position);
    }

    public virtual void GetLeaderBoard(Action<TournamentLeaderBoardData> callback)
    {
        // Only the first leaderboard whose type string equals this part's type is passed on. An Ok
        // response with no match never calls the callback, and a failed response passes null.
        GameServer.Instance.GetLeaderBoards((x) =>
        {
            if (x.Status == GameServerResponseStatus.Ok)
            {
                for (int i = 0; i < x.data.Length; i++)
                {
                    var tlbd = x.data[i];
                    if (tlbd.type == type.ToString())
                    {
                        callback.SafeCall(tlbd);
                        break;
                    }
                }
            }
            else
            {
                callback.SafeCall(null);
            }
        });
    }

#region cutscene

    protected virtual void PlayCutScene()
    {
        // The reward node is appended after the cutscene's scripted nodes before DoStart, so it
        // runs at the end. The server finish waits for the ActionManager's finish callback.
        TournamentRewardNode t = ScriptableObject.CreateInstance<TournamentRewardNode>();
        t.SetTournament(this);
        MonoSingleton<ActionManager>.Instance.ReadFromScriptableObject(cutScene, new Assets.Scripts.Quests.Quest());
        MonoSingleton<ActionManager>.Instance.AddNodeAtFinish(t);
        MonoSingleton<ActionManager>.Instance.DoStart();

        ActionManager.AddOnFinishCallback(() =>
        {
            GameServer.Instance.FinishTournament(Id, OnSuccessComplete);
        });

    }
    
#endregion

    public virtual void OnSuccessComplete(UserTournamentResponce data)
    {
        // On a non-Ok response nothing is saved and the caller's callback is not called;
        // OnProcessFailed is called instead.
        if (data.Status == GameServerResponseStatus.Ok)
        {
            Debug.LogFormat("Tournament {0} finish {1} ", Id, data.data.st);
            // Progress is saved before the caller's callback runs.
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll(false);
            m_OnSuccessGetReward.SafeCall(this);

            var analyticData = new TrackTournamentData();

            analyticData.levelId = MonoSingleton<GameController>.Instance.GetMatch3Level();
            analyticData.levelMatId = MonoSingleton<GameController>.Instance.GetMatch3Level("Materials", Match3Engine.Match3Type.Additional);
            // Each per-type field is filled only for this part's type; the others get false, an
            // empty string or zero.
            analyticData.tour_fin_d = type == TournamentEventItem.TournamentType.day;
            analyticData.tour_fin_w = type == TournamentEventItem.TournamentType.week;
            analyticData.tour_fin_m = type == TournamentEventItem.TournamentType.month;
            analyticData.group_id_d = type == TournamentEventItem.TournamentType.day ? Id : String.Empty;
            analyticData.group_id_w = type == TournamentEventItem.TournamentType.week ? Id : String.Empty;
            analyticData.group_id_m = type == TournamentEventItem.TournamentType.month ? Id : String.Empty;
            analyticData.score_d = type == TournamentEventItem.TournamentType.day ? Scores : 0;
            analyticData.score_w = type == TournamentEventItem.TournamentType.week ? Scores : 0;
            analyticData.score_m = type == TournamentEventItem.TournamentType.month ? Scores : 0;
            analyticData.ranking_d = type == TournamentEventItem.TournamentType.day ? Position : 0;
            analyticData.ranking_w = type == TournamentEventItem.TournamentType.week ? Position : 0;
            analyticData.ranking_m = type == TournamentEventItem.TournamentType.month ? Position : 0;
            var rewardForSend =  GetReward();
            // The reward's product source ids are joined with commas, so three products give three
            // ids separated by two commas. The result is empty when the rank has no reward.
            StringBuilder stringBuilder = new StringBuilder();
            if (rewardForSend != null)
            {
                for (int i = 0; i < rewardForSend.Products.Count; i++)
                {
                    var reawrdSourceId = rewardForSend.Products[i].Source.Id;
                    stringBuilder.Append(reawrdSourceId);
                    if (i < rewardForSend.Products.Count-1)
                        stringBuilder.Append(',');
                    
                }
            }
            analyticData.reward_id_d = type == TournamentEventItem.TournamentType.day ? stringBuilder.ToString() : String.Empty;
            analyticData.reward_id_w = type == TournamentEventItem.TournamentType.week ? stringBuilder.ToString() : String.Empty;
            analyticData.reward_id_m = type == TournamentEventItem.TournamentType.month ? stringBuilder.ToString() : String.Empty;
            analyticData.isDepositor = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.IAPHistory.IsDepositor();
            MonoSingleton<AnalyticsController>.Instance.TrackTournamentResults(analyticData);
            MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProgressFinishRank();
            
        }
        else
            OnProcessFailed.SafeCall(this);
    }

    [Serializable]
    public struct TournamentProcessData
    {
        public string id;

        public TournamentProcessData(string id)
        {
            this.id = id;
        }
    }
}
