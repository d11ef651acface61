/*
 * POST request that sends score data and expects a tournament score response.
 */
using System;

namespace Tournaments.Network
{
    [Serializable]
    public class TournamentScoreRequest : GameServerPostRequest<TournamentScoreRequestData, TournamentsScoreResponce>
    {
    }
}
