/*
 * Google Play version of the Unity social platform. Sign-in goes through GplayServices,
 * achievements are reported as supported, and each achievement report marks the achievement as
 * fully complete.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;

 public class AndroidGooglePlaySocialServicesPlatform : UnityNativeSocialServicesPlatform
 {
	public override void Authenticate(bool isManually = false)
	{
		GplayServices.InitAndConnect (isManually,null);
	}

	public override bool IsAchievementsSupported()
	{
		return true;
	}

	public override void ReportProgress(SocialServices.AchievementData achievementData, Action<bool> callback)
	{
		// Progress is always sent as 100 percent under the achievement's Google Play id, so
		// partial progress is never reported.
		Social.Active.ReportProgress (achievementData.GplayId, 100.0, callback);
	}
}
