/// <summary>
/// How a UI element shows or hides: Default and Smooth animate, Immediate and Force jump to the
/// end state.
/// </summary>
public enum UIAnimationMode
{
    Default,
    Smooth,
    Immediate,
    Force
}
