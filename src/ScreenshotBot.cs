/*
 * Walks through a range of levels, loading each one and saving a screenshot of it. SetBot stores
 * the settings and starts GetScreens. GetScreens runs MakeScreenShot for each level from minLevel
 * up to, but not including, maxLevel, one after another, so 1 and 4 give levels 1, 2 and 3.
 */
using Assets.Scripts.Core;
using System;
using System.Collections;
using Match3Engine;
using UnityEngine;

public class ScreenshotBot : MonoBehaviour
{
    private ScreenshotBotSettings settings;

    public void SetBot(ScreenshotBotSettings settings)
    {
        this.settings = settings;
        LevelLoadController.Match3Type = this.settings.match3Type;
        StartCoroutine(GetScreens());
    }

    IEnumerator GetScreens()
    {
        for (int i = settings.minLevel; i < settings.maxLevel; i++)
        {
            yield return StartCoroutine(MakeScreenShot(i));
        }
    }

    private IEnumerator MakeScreenShot(int level)
    {
        // Reseeding before each level gives every level the same starting random state.
        if (settings.randomSeed > -1) // -1 to off
        {
            UnityEngine.Random.InitState(settings.randomSeed);
        }
        yield return new WaitUntil(() => MonoSingleton<FieldCamera>.Instance.IsFieldShown);
        try
        {
            // Only Additional and Default load a level, and for other types nothing is loaded.
            // Load errors are swallowed, and the capture still happens.
            if (settings.match3Type == Match3Type.Additional)
            {
                LevelLoadController.Match3Type = Match3Type.Additional;
                LevelLoadController.LevelKey = settings.match3TypeKey;
                LevelLoadController.CurrentLevel = level;
                MonoSingleton<StorageController>.Instance.data.progressData.additionalMatch3Levels[0].level = level;
                LevelLoadController.LoadLevel(level);
            }
            if (settings.match3Type == Match3Type.Default)
            {
                LevelLoadController.Match3Type = Match3Type.Default;
                MonoSingleton<StorageController>.Instance.data.progressData.Match3Level = level;
                LevelLoadController.LoadLevel(level);
            }
        }
        catch (Exception)
        {

        }
        yield return new WaitForSeconds(10);
        // The path is a format string with the level as {0}, so shots/level_{0}.png gives
        // shots/level_3.png.
        ScreenCapture.CaptureScreenshot(string.Format(settings.path, level));
    }
}
