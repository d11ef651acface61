/*
 * Leaderboard query body: a type string and an all-users flag.
 */
using System;

namespace Tournaments.Network
{
	[Serializable]
	public class TournamentLeaderBoardRequestData : JSONUtilityData
	{
		public string type;
		public bool isAllUsers;
	}
}
