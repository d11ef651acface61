// Stand-in for Unity's Social (namespace UnityEngine): a platform where nobody is signed in, so every report answers false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static readonly ISocialPlatform s_Active = new SignedOutPlatform();

		public static ISocialPlatform Active => s_Active;

		/// <summary>Game Center and Google Play are not rebuilt: the local user is never authenticated.</summary>
		sealed class SignedOutPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser => this;

			public bool authenticated => false;

			public string id => string.Empty;

			public void Authenticate(Action<bool> callback)
			{
				callback?.Invoke(false);
			}

			public void ReportProgress(string achievementID, double progress, Action<bool> callback)
			{
				callback?.Invoke(false);
			}

			public void ReportScore(long score, string board, Action<bool> callback)
			{
				callback?.Invoke(false);
			}

			public void ShowAchievementsUI()
			{
			}
		}
	}
}
