// Stand-in for Unity's UnityEngine.SocialPlatforms interfaces: ISocialPlatform, ILocalUser, IUserProfile.
using System;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Unlike Unity's IUserProfile, this stub declares only id.
	/// </summary>
	public interface IUserProfile
	{
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void ReportProgress(string achievementID, double progress, Action<bool> callback);

		void ReportScore(long score, string board, Action<bool> callback);

		void ShowAchievementsUI();
	}
}
