/*
 * Wires the match3 button for the infinity levels popup, so a click also closes the popup. On
 * progress updates, the button is disabled once the block is finished; otherwise it is set to the
 * block's type, key and levels and enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIMatch3ButtonInfinityLevelsEventItemHandler : UIInfinityLevelsEventItemHandler
{
    public UIAdditionalWithCustomLevelMatch3Button match3Button;

    public override void OnInit(InfinityLevelsEventItem item)
    {
        base.OnInit(item);
        var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIInfinityLevelsPopup>("InfinityLevelsPopup");

        match3Button.button.onClick.AddListener(popup.CloseWindow);
    }

    public override void UpdateProgress(InfinityLevelsEventItem item)
    {
        var levelPart = item.GetPart<InfinityLevelEventPart>();
        
        if(levelPart)
        {
            var block = levelPart.GetBlock();
            if(block.currentLevel >= block.maxLevel)
            {
                match3Button.button.interactable = false;   
            }
            else
            {
                // The block's last level is shown and started, and currentLevel is passed as the
                // override level.
                match3Button.SetButton(block.GetLastLevel(), block.currentLevel, block.blockType, block.blockKey);
                match3Button.button.interactable = true;
            }
        }
    }
}
