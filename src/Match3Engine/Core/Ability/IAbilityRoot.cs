namespace Match3Engine.Core.Ability
{
    /// <summary>
    /// A chip or slot that carries abilities. Its locks include those of its abilities.
    /// </summary>
    public interface IAbilityRoot : IAbility
    {
        int X { get; }

        int Y { get; }

        bool EmptyAbilityList { get; }

        T GetAbility<T>() where T : Ability;

        void AddAbility(Ability ability, bool focus);

        void RemoveAbility<T>(T ability) where T : Ability;
    }
}
