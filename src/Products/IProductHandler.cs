namespace Products
{
    /// <summary>
    /// Listener of product movements, notified through the EventManager when a product is tracked.
    /// </summary>
    public interface IProductHandler : Match3Engine.Core.EventSystem.IEventHandler
    {
        void TrackProductMovement(Product product, int productActionId);

        void TrackProductMovement(Product product, int productActionId, string adsPlacement);

        void TrackProductMovement(Product product, int productActionId, int coins);
    }
}
