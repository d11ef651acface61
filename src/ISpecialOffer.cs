/// <summary>
/// What an offer popup shows and buys: the rewards, the discount, the prices and the countdown.
/// </summary>
public interface ISpecialOffer
{
    RewardsList RewardsList { get; }

    int Percent { get; }

    bool Expired { get; }

    bool IsTimedOffer();

    int GetSecondsLeft();

    string GetLocalizedOldPriceText();

    string GetLocalizedNewPriceText();

    void Use();
}
