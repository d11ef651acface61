namespace Match3Engine.Memento
{
    /// <summary>
    /// The saved state a pooled object is given back when it is taken out of the pool.
    /// </summary>
    public interface IMemento
    {
    }
}
