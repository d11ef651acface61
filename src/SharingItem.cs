using System;

/// <summary>
/// What a native share of one kind says: localization keys (sheet "Facebook") of its title,
/// subject and body, and the image shared with it.
/// </summary>
[Serializable]
public class SharingItem
{
    public string id;
    public string title;
    public string subject;
    public string body;
    public string imagePath;
}
