using System;
using UnityEngine;

/// <summary>
/// The platform's game services (Google Play on Android, Game Center on iOS, Unity's Social
/// elsewhere): sign-in at start, the levels leaderboard and achievements. Reports are only sent
/// while the player is signed in.
/// </summary>
public static class SocialServices
{
    /// <summary>
    /// Achievement ids as the achievement settings and cutscenes give them.
    /// </summary>
    public enum AchievementIds
    {
    }

    /// <summary>
    /// An achievement as the platform knows it; its platform id is the id's name.
    /// </summary>
    public class AchievementData
    {
        public AchievementData(AchievementIds id)
        {
            Id = id;
        }

        public AchievementIds Id { get; private set; }

        public string GplayId
        {
            get { return Id.ToString(); }
        }
    }

    private static ISocialServicePlatform s_Platform;

    /// <summary>
    /// Chooses the platform and signs in without asking the player.
    /// </summary>
    public static void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            s_Platform = new AndroidGooglePlaySocialServicesPlatform();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            s_Platform = new IOSGameCenterSocialServicesPlatform();
        }
        else
        {
            s_Platform = new UnityNativeSocialServicesPlatform();
        }

        s_Platform.Authenticate(false);
    }

    public static void PostLevelToLeaderBoard(int level)
    {
        if (s_Platform == null || !s_Platform.IsAuthenticated())
        {
            return;
        }

        string board = Application.platform == RuntimePlatform.IPhonePlayer
            ? ConstantsSocial.LEADERBOARD_LEVELS_ID_IOS
            : ConstantsSocial.LEADERBOARD_LEVELS_ID_ANDROID;
        s_Platform.ReportScore(level, board, success => Debug.Log("Leaderboard level " + level + ": " + success));
    }

    public static void ReportAchievement(AchievementIds id)
    {
        if (s_Platform == null || !s_Platform.IsAchievementsSupported() || !s_Platform.IsAuthenticated())
        {
            return;
        }

        s_Platform.ReportProgress(new AchievementData(id), success => Debug.Log("Achievement " + id + ": " + success));
    }
}
