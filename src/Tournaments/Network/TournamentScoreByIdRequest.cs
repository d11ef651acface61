/*
 * POST request that sends score-by-id data and expects a tournament score response.
 */
using System;

namespace Tournaments.Network
{
    [Serializable]
    public class TournamentScoreByIdRequest : GameServerPostRequest<TournamentScoreByIdRequestData, TournamentsScoreResponce>
    {
    }
}
