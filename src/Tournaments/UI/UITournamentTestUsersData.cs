using Tournaments.Network;

namespace Tournaments.UI
{
    /// <summary>
    /// A made-up leaderboard for trying the tournament popup without a server.
    /// </summary>
    public static class UITournamentTestUsersData
    {
        /// <summary>
        /// count users ranked 1 to count with falling scores (100 per rank); the middle one is the
        /// player.
        /// </summary>
        public static TournamentLeaderBoardData NewTestData(int count)
        {
            var data = new TournamentLeaderBoardData
            {
                type = "test",
                id = "test",
                totalCount = count,
                list = new TournamentUserLeaderBoardData[count]
            };
            for (int i = 0; i < count; i++)
            {
                data.list[i] = new TournamentUserLeaderBoardData
                {
                    id = i + 1,
                    rank = i + 1,
                    name = "Player " + (i + 1),
                    score = (count - i) * 100,
                    avatar = string.Empty,
                    fb = string.Empty,
                    mine = i == count / 2
                };
            }
            return data;
        }
    }
}
