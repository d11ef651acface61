namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// The owner of a stage, asked for a character name by nodes whose own name is empty.
    /// </summary>
    public interface IActionOwner
    {
        bool TryRenameCharacterName(ref string characterName);
    }
}
