namespace Match3Engine.Core.Ability.Interact
{
    /// <summary>
    /// What hits a slot. Fire comes from bombs, rockets and other blasts; Physical from direct hits
    /// such as the hammer.
    /// </summary>
    public enum Explosion
    {
        Fire,
        Physical
    }
}
