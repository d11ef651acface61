namespace Match3Engine
{
    /// <summary>
    /// Kind of match-3 level. The main game has no type of its own: none, Default, Main, Match3 and
    /// Adventure are one value, so main levels load from the root of the level folder and keep
    /// their progress in the global level counter.
    /// </summary>
    public enum Match3Type
    {
        none = 0,
        Default = 0,
        Main = 0,
        Match3 = 0,
        Adventure = 0,
        Additional = 1,
        Event = 2,
        Training = 3,
        Business = 4
    }
}
