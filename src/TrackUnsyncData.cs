/// <summary>
/// A save conflict the player settled: main and materials levels and coins before and after.
/// </summary>
public class TrackUnsyncData
{
    public int levelIdOld;
    public int levelIdNew;
    public int levelMatIdOld;
    public int levelMatIdNew;
    public int coinsOld;
    public int coinsNew;
    public bool isDepositor;
}
