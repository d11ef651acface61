/*
 * POST request carrying leaderboard request data and answered with a leaderboard response.
 */
using System;

namespace Tournaments.Network
{
    [Serializable]
    public class TournamentLeaderBoardRequest : GameServerPostRequest<TournamentLeaderBoardRequestData, TournamentLeaderBoardResponce>
    {
    }
}
