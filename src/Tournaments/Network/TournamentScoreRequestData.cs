/*
 * Score body carrying only an amount to add.
 */
using System;

namespace Tournaments.Network
{
	[Serializable]
	public class TournamentScoreRequestData : JSONUtilityData
	{
		public int add;
	}
}
