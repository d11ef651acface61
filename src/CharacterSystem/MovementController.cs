namespace CharacterSystem
{
    /// <summary>
    /// Character directions: -1 keeps the current one; 0 to 7 are S, SW, W, NW, N, NE, E, SE,
    /// going round by 45 degrees, with N facing +Z.
    /// </summary>
    public static class MovementController
    {
        public const int DIRECTIONS_COUNT = 8;

        /// <summary>
        /// The yaw of a direction in degrees: S gives 180, W 270, N 0 and E 90.
        /// </summary>
        public static float GetAngleFromDirection(int direction)
        {
            int index = ((direction % DIRECTIONS_COUNT) + DIRECTIONS_COUNT) % DIRECTIONS_COUNT;
            return (180f + index * 45f) % 360f;
        }
    }
}
