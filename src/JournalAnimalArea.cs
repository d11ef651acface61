/// <summary>
/// An animal area as the journal shows it: locked until a quest or cutscene unlocks it, with the
/// progress of its quest pack.
/// </summary>
public class JournalAnimalArea
{
    public string Id;
    public bool Unlocked;
    public int MaxLevels;
    public int CurrentLevel;

    public JournalAnimalArea(string id)
    {
        Id = id;
    }

    /// <summary>
    /// The key is "&lt;Id&gt;.Name" in the "Journal" table, so area "Lions" reads "Lions.Name".
    /// </summary>
    public string LocalizedName
    {
        get { return Language.Get(Id + ".Name", "Journal"); }
    }
}
