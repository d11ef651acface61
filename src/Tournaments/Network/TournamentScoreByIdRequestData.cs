/*
 * Score body naming a user tournament id and an amount to add.
 */
using System;

namespace Tournaments.Network
{
	[Serializable]
	public class TournamentScoreByIdRequestData : JSONUtilityData
	{
		public string userTournamentId;
		public int add;
	}
}
