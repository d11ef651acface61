namespace Match3Engine
{
    /// <summary>
    /// How often, in percent, a rainbow from the energy bottle lands next to a goal chip, and on
    /// which sides of it.
    /// </summary>
    public class RainbowTarget
    {
        public float rainbowProbability;
        public Side[] sides;
    }
}
