namespace Match3Engine
{
    /// <summary>
    /// Ids of chips and field elements. A chip reports its id when collected, goals name the id
    /// they count, and level cells name the chip they start with. Colours are 0 to 5 and 10.
    /// </summary>
    public enum ChipType
    {
        Nut = 6,
        JamSource = 7,
        SpiderJam = 8,
        Fragment11 = 11,
        Diamond = 12,
        Lizard = 15,
        Yogurt3x3 = 16,
        BombR0 = 21,
        BombR1 = 22,
        BombR2 = 23,
        BombR3 = 24,
        Rainbow = 25,
        Lawnmower = 29,
        ColoredItem = 1001,
        RiddleBox = 1002,
        IceMushroomJam = 1003,
        Cap = 1004,
        SwapRocket = 1005,
        SantaHat = 1006,
        Snowflake = 1007,
        ColorBall = 1008,
        ToyBox = 1009,
        DragonRocket = 1010,
        HeartBox = 1011,
        IceBomb = 1012,
        EasterEgg = 1013,
        Panther = 1015
    }
}
