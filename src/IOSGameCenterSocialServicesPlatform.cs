/*
 * Game Center version of the social platform. Authentication does nothing here, and achievement
 * reports succeed at once without contacting the service.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

 public class IOSGameCenterSocialServicesPlatform : UnityNativeSocialServicesPlatform
{
	public override void Authenticate(bool isManually = false)
	{}
		
	public override bool IsAchievementsSupported()
	{
		return true;
	}
	public override void ReportProgress(SocialServices.AchievementData achievementData, Action<bool> callback)
	{
		callback.Invoke(true);
	}
}
