/*
 * Shows the stage number and advances stages for the infinity levels popup. On first init it
 * caches the popup and the event parts and applies the preset for the current stage. On progress
 * updates of a finished block, it increases the stage and refreshes the popup. When the popup has
 * a preset manager, it first clears the presets step by step and then applies the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIStageInfinityLevelsEventItemHandler : UIInfinityLevelsEventItemHandler
{
    public TMP_Text stageText;

    const string STAGE_LOCALIZATION = "Infinitylevels.Stage";

    private UIInfinityLevelsPopup popup;

    private InfinityLevelEventPart levelPart;
    private InfinityLevelRewardPart rewardPart;

    public override void OnInit(InfinityLevelsEventItem item)
    {
        base.OnInit(item);
        if(!popup)
        {
            popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIInfinityLevelsPopup>("InfinityLevelsPopup");

            levelPart = item.GetPart<InfinityLevelEventPart>();
            rewardPart = item.GetPart<InfinityLevelRewardPart>();

            if(popup.presetManager)
			{
				var levelBlock = levelPart.GetBlock();
                // Presets cycle with the stage: with 3 presets, stage 4 uses preset 1.
                popup.presetManager.SetPreset(levelBlock.stage % popup.presetManager.GetPresetSize());
			}
        }
    }

    public override void UpdateProgress(InfinityLevelsEventItem item)
    {
        if(levelPart)
        {
            var block = levelPart.GetBlock();

            if(stageText)
            {
                stageText.text = string.Format(Language.Get(STAGE_LOCALIZATION, "Common"), block.stage);
            }

            if(block.currentLevel >= block.maxLevel)
            {
                if(popup.presetManager)
                {
                    StartCoroutine(AnimateIncreaseStage());
                }
                else
                {
                    levelPart.IncreaseStage();
                    // UpdateElements starts a new update pass, so every handler gets
                    // UpdateProgress again with the increased stage.
                    popup.UpdateElements();
                }
            }
        }
    }

    IEnumerator AnimateIncreaseStage() 
    {
        // Waits until each UI preset has cleared and reports ready before the stage changes.
        yield return StartCoroutine(popup.presetManager.ClearStepByStepCoroutine());

        var block = levelPart.GetBlock();

        levelPart.IncreaseStage();
        popup.presetManager.SetPreset(block.stage % popup.presetManager.GetPresetSize());

        popup.UpdateElements();
    }
}
