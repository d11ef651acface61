namespace Match3Engine.Core.Ability
{
    /// <summary>
    /// Something on the board that can hold a chip or slot in place: each lock stops that kind of
    /// play for the piece it sits on.
    /// </summary>
    public interface IAbility
    {
        bool LockSwap { get; }

        bool LockMatch { get; }

        bool LockGravity { get; }
    }
}
