/*
 * Reply shapes for leaderboards: each response carries an array of boards, and each board has a
 * type, an id, a total count and user entries.
 */
using System;

namespace Tournaments.Network
{
	[Serializable]
	public class TournamentLeaderBoardData : JSONUtilityData
	{
		public string type;
		public string id;
		public int totalCount;
		public TournamentUserLeaderBoardData[] list;
	}
	
	[Serializable]
	public class TournamentLeaderBoardResponce : BaseServerResponce
	{
		public TournamentLeaderBoardData[] data;
	}
}
