
/*
 * Score response whose data is an array of user tournament entries.
 */
namespace Tournaments.Network
{
    public class TournamentsScoreResponce : BaseServerResponce
    {
        public UserTournamentData[] data;
    }
}
