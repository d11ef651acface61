/*
 * Holds the levels-completed leaderboard ids, one for each platform.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class ConstantsSocial
{
	public static string LEADERBOARD_LEVELS_ID_ANDROID = "YOUR_GPLAY_LEADERBOARD_ID";

	public static string LEADERBOARD_LEVELS_ID_IOS = "levels_completed";
}
