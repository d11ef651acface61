namespace Match3Engine
{
    /// <summary>
    /// Driving direction of a lawnmower, as stored in level cells.
    /// </summary>
    public enum MoveDirection
    {
        Up = 0,
        Down = 1,
        Left = 2,
        Right = 3
    }
}
