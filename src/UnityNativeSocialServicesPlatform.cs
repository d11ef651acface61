/*
 * Base social platform over Unity's Social.Active. Auth state, user id and scores go straight to
 * the active platform. Achievements are off by default, and reporting progress throws unless a
 * subclass overrides it.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;

public class UnityNativeSocialServicesPlatform : ISocialServicePlatform
{
	public virtual void Authenticate(bool isManually = false)
	{}
	public bool IsAuthenticated()
	{
		return Social.Active.localUser.authenticated;
	}
	public string GetLocalUserId()
	{
		return Social.Active.localUser.id;
	}
	public virtual void ReportScore(long score, string board, Action<bool> callback)
	{
		// The callback receives the platform's success flag for the score report.
		Social.Active.ReportScore(score, board, callback);
	}
	public virtual bool IsAchievementsSupported()
	{
		return false;
	}
	public virtual void ReportProgress(SocialServices.AchievementData achievementData, Action<bool> callback)
	{
        throw new NotSupportedException();
    }
}
