namespace Match3Engine
{
    /// <summary>
    /// Something buried in a ground cell.
    /// </summary>
    public interface IContentItem
    {
        /// <summary>
        /// One hit; true when the hit was taken.
        /// </summary>
        bool Attack();

        IContentComposite GetParent();

        void SetParent(ContentComposite composite);

        Slot GetSlot();

        void Destroy();
    }
}
