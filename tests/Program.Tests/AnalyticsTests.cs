/*
 * Checks that the first start of a new save sends three things: a game_loaded custom event, an
 * Adjust event with token reg001, and a REGISTRATION event at the local backoffice for the
 * server's current player id.
 */
using System.Linq;
using com.adjust.sdk;
using DevToDev.Analytics;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
	[Fact]
	public void AFirstStartSendsTheRegistrationAndGameLoaded()
	{
		// Events from earlier tests stay in the list, so only those after this count are searched.
		int events = DTDAnalytics.CustomEvents.Count;
		Adjust.ClearTracked();
		Game.Start(Game.NewSaveFolder());
		Assert.Contains("game_loaded", DTDAnalytics.CustomEvents.Skip(events));
		Assert.Contains(Adjust.TrackedEvents, e => e.eventToken == "reg001");
		string id = GameServer.Instance.GetActualId;
		Assert.True(Player.RunUntil(() => LocalGameServer.BackofficeEvents.Any(e => (string)e["event_name"] == "REGISTRATION" && (string)e["player_id"] == id), 1000),
			"the backoffice got no registration");
	}
}
