/*
 * Forwards the popup's lifecycle to the handlers in its event system. OnInit is sent only on the
 * first InitElements, OnStartLevel on level start, and UpdateProgress once the scene loading
 * screen has closed. Each handler receives the popup's special event cast to
 * InfinityLevelsEventItem.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using Presets;

public class UIInfinityLevelsPopup : UISpecialEventPopup
{
    public FUEShowMaskAction mask;
    public UIEventSystem eventSystem;
    public UIPresetManager presetManager;

    private bool isInit;

    public override void InitElements()
    {
        base.InitElements();

        if(!isInit)
        {
            if(eventSystem)
            {
                eventSystem.Call<UIInfinityLevelsEventItemHandler>((x) => x.OnInit((InfinityLevelsEventItem)m_SpecialEvent));
            }
            isInit = true;
        }
    }

    public override void UpdateElements()
    {
        StartCoroutine(UpdateRoutine());
    }

    IEnumerator UpdateRoutine()
    {
        // WaitWhile checks SceneLoadingScreenOpened each frame and resumes once it returns false.
        yield return new WaitWhile(MonoSingleton<SceneLoader>.Instance.SceneLoadingScreenOpened);

        if(eventSystem)
        {
            eventSystem.Call<UIInfinityLevelsEventItemHandler>((x) => x.UpdateProgress((InfinityLevelsEventItem)m_SpecialEvent));
        }
    }

    public override void OnStartLevel()
    {
        base.OnStartLevel();

        if(eventSystem)
        {
            eventSystem.Call<UIInfinityLevelsEventItemHandler>((x) => x.OnStartLevel((InfinityLevelsEventItem)m_SpecialEvent));
        }
    }

}
