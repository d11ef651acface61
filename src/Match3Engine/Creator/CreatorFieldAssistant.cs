namespace Match3Engine.Creator
{
    /// <summary>
    /// The level editor's choice of level. While it is set (anything but -1) the match-3 scene
    /// loads that level straight from the streaming assets instead of the player's level.
    /// </summary>
    public static class CreatorFieldAssistant
    {
        public static int currentLevel = -1;
    }
}
