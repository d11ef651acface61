namespace Match3Engine.Analyzing
{
    /// <summary>
    /// A correction the analyzer can apply to the level.
    /// </summary>
    public interface ISolution
    {
        void Do();

        ISolution Clone();
    }
}
