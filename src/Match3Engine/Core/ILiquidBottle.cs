namespace Match3Engine.Core
{
    /// <summary>
    /// A container filled with liquid a unit at a time. Amounts can be reserved ahead of the
    /// liquid actually poured, so pieces on their way are counted.
    /// </summary>
    public interface ILiquidBottle
    {
        bool Filled { get; }

        bool Emptied { get; }

        bool FullReserve { get; }

        bool EmptyReserve { get; }

        float ReservedCapacity { get; }

        float FillingProgress { get; }

        float FillingProgressLimit { get; }

        float Capacity { get; set; }

        float ProccesSpeed { get; set; }

        void ReserveCapacity(float amount);

        void FillIn(float amount);
    }
}
