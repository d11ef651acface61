namespace BackOfficeSDK
{
    /// <summary>
    /// One attempt at a level, sent as the EventsLevelAttempts event.
    /// </summary>
    public class LevelAttemptInfo
    {
        public int levelId;
        public string levelKey;
        public int attemptsCount;

        public CustomParams toCustomParams()
        {
            var param = new CustomParams();
            param.AddParam(AnalyticsConstants.PARAM_LEVEL_ID, (long)levelId);
            param.AddParam(AnalyticsConstants.GS_LEVEL_ATTEMPTS_COUNT, (long)attemptsCount);
            param.AddParam("level_key", levelKey ?? string.Empty);
            return param;
        }
    }
}
