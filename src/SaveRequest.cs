using System;

/// <summary>
/// Body of "state.save". previous is the date of the server save this one replaces; the server
/// refuses the upload when its save has moved on since.
/// </summary>
[Serializable]
public class SaveRequest : JSONUtilityData
{
    public SaveUserData state;
    public string lang;
    public long previous;
}
