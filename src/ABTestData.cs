/// <summary>
/// Public fields are what Unity serializes, so renaming one changes the saved field names.
/// </summary>
[System.Serializable]
public class ABTestData:BaseData
{
    public string groupId;
    public int level;
    public int variant;
}
