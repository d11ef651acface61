using UnityEngine;

/// <summary>
/// The gift of the chapter reward popup, which shows the picture of the chapter.
/// </summary>
public class UIChapterRewardProduct : UIBaseProduct
{
    /// <summary>
    /// The picture's name in commonresources UI/ChapterRewards.
    /// </summary>
    public string chapterImageName;

    public Sprite ChapterImage
    {
        get { return MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "UI/ChapterRewards", chapterImageName, "png", true); }
    }
}
