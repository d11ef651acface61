namespace Match3Engine
{
    /// <summary>
    /// The level a win may be shared for.
    /// </summary>
    public class Share
    {
        public string levelKey;
        public Match3Type levelType;
        public int levelId;
    }
}
