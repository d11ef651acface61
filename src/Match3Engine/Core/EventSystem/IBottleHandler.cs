namespace Match3Engine.Core.EventSystem
{
    /// <summary>
    /// Follows the energy bottle that drops a rainbow when full.
    /// </summary>
    public interface IBottleHandler : IEventHandler
    {
        void OnFill(EnergyBottle bottle);

        void OnChange(EnergyBottle bottle);

        void OnStartFilling(EnergyBottle bottle);

        void OnFinishFilling(EnergyBottle bottle);
    }
}
