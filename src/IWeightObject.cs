/// <summary>
/// An item with a relative weight for weighted random picks.
/// </summary>
public interface IWeightObject
{
    float Weight { get; }
}
