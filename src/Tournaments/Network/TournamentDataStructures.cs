/*
 * Serializable records for tournament network data: one leaderboard row per user, and one user's
 * tournament entry. Their field names are the serialized names, so renaming a field changes the
 * data.
 */
using System;

namespace Tournaments.Network
{
    [Serializable]
    public class TournamentUserLeaderBoardData : JSONUtilityData
    {
        public int id;

        public int rank;

        public string name;
        public int score;

        public string avatar;

        public string fb;

        public bool mine;
    }

    [Serializable]
    public class UserTournamentData : JSONUtilityData
    {
        public string id;

        public string type;

        public string st;

        public int n;

        public int s;

        public int  et;
    }
}
