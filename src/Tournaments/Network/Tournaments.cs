/*
 * Request and reply shapes for tournaments. TournamentsRequest posts a string body and expects an
 * array of user tournament data, while TournamentFinishRequest posts a tournament id and expects a
 * single entry back.
 */
using System;

namespace Tournaments.Network
{
	//запрос данных о текущем статусе турнира;
	[Serializable]
	public class TournamentsResponce : BaseServerResponce
	{
		public UserTournamentData[] data;
	}

	[Serializable]
	public class TournamentsRequest : GameServerPostRequest<string, TournamentsResponce>
	{
	}

	[Serializable]
	public class UserTournamentResponce : BaseServerResponce
	{
		public UserTournamentData data;
	}
	
	[Serializable]
	public class TournamentFinishRequest : GameServerPostRequest<TournamentFinishRequestData, UserTournamentResponce>
	{
	}

	[Serializable]
	public class TournamentFinishRequestData : JSONUtilityData
	{
		public string id;
	}
	
}
