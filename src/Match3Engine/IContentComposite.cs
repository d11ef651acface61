namespace Match3Engine
{
    /// <summary>
    /// What holds buried items, standing in a cell.
    /// </summary>
    public interface IContentComposite
    {
        Slot GetSlot();
    }
}
