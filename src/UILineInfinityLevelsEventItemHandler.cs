/*
 * On progress updates, shows the current level block on the progress line and sets its last level
 * label, for whichever of these is assigned.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UILineInfinityLevelsEventItemHandler : UIInfinityLevelsEventItemHandler
{
    public TMP_Text lastLevelText;
    public UIInfinityProgressLine progressBar;

    public override void UpdateProgress(InfinityLevelsEventItem item)
    {
        var levelPart = item.GetPart<InfinityLevelEventPart>();
        if(levelPart)
        {
            var block = levelPart.GetBlock();
            if(progressBar)
            {
                progressBar.SetData(block.currentLevel, block.minLevel, block.maxLevel);
            }
            if(lastLevelText)
            {
                // The label shows maxLevel - 1, so a maxLevel of 10 reads 9.
                lastLevelText.text = (block.maxLevel - 1).ToString();
            }
        }
    }
}
