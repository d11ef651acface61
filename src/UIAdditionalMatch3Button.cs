/*
 * Buttons that start a match3 level. The base button reads the current level for its key and type,
 * shows it, can hide itself once the configured maximum is reached, and on click asks the GameUI
 * window to start that match3 and raises OnClick. The subclass shows and starts a level given
 * through SetButton instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIAdditionalWithCustomLevelMatch3Button : UIAdditionalMatch3Button 
{
    protected int level;
    protected int overrideLevel;

    public override void OnEnable()
    {
        if(numberText)
        {
            // Shows the level given to SetButton rather than the stored one, and skips the base
            // class's max-level hiding.
            numberText.text = level.ToString();
        }

        if(button)
        {
            button.onClick.AddListener(OnClickButton);
        }
    }

    public void SetButton(int level, int overrideLevel)
    {
        this.level = level;
        this.overrideLevel = overrideLevel;
    }

    public void SetButton(int level, int overrideLevel, Match3Engine.Match3Type type, string key)
    {
        this.level = level;
        this.overrideLevel = overrideLevel;
        this.type = type;
        this.key = key;
    }

    public override void OnClickButton()
    {
        var ui = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        ui.OnStartMatch3ButtonClick(type, key, level, overrideLevel);
        InvokeOnClick();
    }
}

public class UIAdditionalMatch3Button : MonoBehaviour
{
	public Match3Engine.Match3Type type = Match3Engine.Match3Type.Additional;
	public string key;
    public bool disableWhenReachMaxLevel;
    public Button button;
    public TMP_Text numberText;
    public event Action OnClick;

    public virtual void OnEnable()
    {
        var level = MonoSingleton<GameController>.Instance.GetMatch3Level(key, type);

        if(disableWhenReachMaxLevel)
        {
            var maxLevel = ResourceManager.GetGameSettings().GetMaxMatch3Level(type, key);
            // A maxLevel of 0 or less turns the check off, so the button stays visible when no
            // maximum is set.
            if(level >= maxLevel && maxLevel > 0)
            {
                gameObject.SetActive(false);
                return;
            }
        }

        if(numberText)
        {
            numberText.text = level.ToString();
        }

        if(button)
        {
            // The listener is added on each enable and removed in OnDisable, keeping one
            // registration per enabled period.
            button.onClick.AddListener(OnClickButton);
        }
    }

    public virtual void OnDisable()
    {
        if(button)
        {
            button.onClick.RemoveListener(OnClickButton);
        }
    }

    public virtual void OnClickButton()
    {
        var ui = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        ui.OnStartMatch3ButtonClick(type, key);
        InvokeOnClick();
    }

    public void InvokeOnClick() 
    {
        EventHelper.SafeCall(OnClick);
    }
}
