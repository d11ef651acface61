using TMPro;

/// <summary>
/// Offers to share a finished match-3 level on Facebook; the link names the level.
/// </summary>
public class UIMatch3FBSharingWindow : UIFBSharingWindow
{
    public TMP_Text levelTextElement;

    private string m_LevelKey;
    private Match3Engine.Match3Type m_LevelType;
    private int m_LevelId;

    public void SetLevelInfo(string levelKey, Match3Engine.Match3Type levelType, int levelId)
    {
        m_LevelKey = levelKey;
        m_LevelType = levelType;
        m_LevelId = levelId;
        levelTextElement.text = levelId.ToString();
    }

    protected override void SetShareButton()
    {
        if (m_ShareButton)
        {
            m_ShareButton.SetCustomLink(m_ShareItemId, string.Format("{0}{1}_{2}", m_LevelType, m_LevelKey, m_LevelId));
        }
        base.SetShareButton();
    }
}
