namespace Match3Engine.Analyzing
{
    /// <summary>
    /// Looks at the level and gives what to do about it, or the default when nothing applies.
    /// </summary>
    public interface IPattern<T>
    {
        T Match();
    }
}
