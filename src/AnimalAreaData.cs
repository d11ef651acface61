using Assets.Scripts.Quests;

/// <summary>
/// An animal area and its quest pack. Its quests are paid with the player's stars.
/// </summary>
public class AnimalAreaData
{
    public string key;
    public AnimalAreaPack questPack;

    public AnimalAreaData(string key, AnimalAreaPack questPack)
    {
        this.key = key;
        this.questPack = questPack;
    }

    public bool TrySubstractCoins(int value)
    {
        return MonoSingleton<GameController>.Instance.TrySubstractCurrency(value, SoftCurrencyType.Stars);
    }
}
