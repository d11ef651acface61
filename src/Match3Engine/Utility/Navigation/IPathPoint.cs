namespace Match3Engine.Utility.Navigation
{
    /// <summary>
    /// A cell of a path laid on the field, pointing to where the path goes next.
    /// </summary>
    public interface IPathPoint
    {
        Side Direction { get; }
    }
}
