using System;

/// <summary>
/// A platform's game services: sign-in, the leaderboard and achievements.
/// </summary>
public interface ISocialServicePlatform
{
    void Authenticate(bool isManually = false);

    bool IsAuthenticated();

    string GetLocalUserId();

    void ReportScore(long score, string board, Action<bool> callback);

    bool IsAchievementsSupported();

    void ReportProgress(SocialServices.AchievementData achievementData, Action<bool> callback);
}
