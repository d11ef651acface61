namespace Match3Engine
{
    /// <summary>
    /// A neighbour direction on the field. Top is y + 1 and Bottom is y - 1; Null means no
    /// direction.
    /// </summary>
    public enum Side
    {
        Null = -1,
        Top = 0,
        Bottom = 1,
        Left = 2,
        Right = 3
    }
}
