/*
 * Level-complete window. SetData fills in the title, the bonus labels and the reward rows, turning
 * the bonuses into a coins reward only when the level gave no coins. OpenWindow then runs the
 * reward animation once per SetData; it flies icons to the HUD counters and afterwards applies
 * completion and saves. Continue, next-level and Escape all go through CompleteLevel, which
 * applies completion only if the animation has not, and stops the animation. Either button may
 * first open a booster-unlocked popup that runs the quit or next-level load from its callback.
 */
using System.Collections;
using System.Collections.Generic;
using Match3Engine;
using UnityEngine.UI;
using Assets.Scripts.Core;
using DG.Tweening;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;

public class UILevelCompleteWindow : UIBaseWindow
{
    public TMP_Text LevelNum;
    public UICurrencyItem[] bonusItems;
    public UICurrencyItem templateReward;
    /// <summary>
    /// Holds the caller's list by reference, so AdditionalCoinsReward appending a coins entry also
    /// changes that list.
    /// </summary>
    protected List<Match3Level.LevelReward> rewardsData = new List<Match3Level.LevelReward>();
    /// <summary>
    /// Kept in step with rewardsData: index i in both lists is the same reward, which
    /// PlayAnimationsRoutine relies on.
    /// </summary>
    protected List<UICurrencyItem> uiRewardsData = new List<UICurrencyItem>();

    /// <summary>
    /// True once completion has been applied, by the animation or by CompleteLevel, so the rewards
    /// are granted once.
    /// </summary>
    private bool _applyProgress;
    /// <summary>
    /// Reset by SetData; stops a reopened window from replaying the animation for the same data.
    /// </summary>
    private bool isAnimationPlayed;
    private List<Tween> _startedTweens = new List<Tween>();
    private UIBoosterUnlockedWindow unlockBoosterWindow;
    /// <summary>
    /// The Coins entry of rewardsData, or the one built from the bonuses; null while none exists.
    /// </summary>
    private Match3Level.LevelReward coinsReward;

    public GameObject quitButton;
    public GameObject playButton;
    public GameObject continueButton;
    public Transform CurrencyContainer;

    public override void OpenWindow()
    {
        base.OpenWindow();
        // Reset on every opening so the new result can be applied once.
        _applyProgress = false;
        if (ResourceManager.GetGameSettings().useNextButtonInMatch3)
        {
            MonoSingleton<StorageController>.Instance.WaitForReapply = false;
        }

        HUDController.HideHUD();
        HUDController.ShowInventory();
        HUDController.ShowAlice(true);
        HUDController.DisableButtons();
        AudioAssistant.ShotWithFadeMusic("YouWin", 0.5f, 3f, -3f);

        if (!isAnimationPlayed)
        {
            StartCoroutine(PlayAnimationsRoutine());
        }
    }

    IEnumerator PlayAnimationsRoutine()
    {
        isAnimationPlayed = true;
        yield return new WaitForSeconds(1f);
        
        for(int i = 0;i < rewardsData.Count; ++i)
        {
            var data = rewardsData[i];
            var uiData = uiRewardsData[i];
            var type = data.type;
            var count = data.count;
            int old = MonoSingleton<GameController>.Instance.GetCurrency(type);
            // At most 10 icons fly for each reward: a count of 25 flies 10 icons over 1 s, and a
            // count of 4 flies 4 icons over 0.4 s.
            int flyCount = count <= 10 ? count : 10;
            float duration = flyCount * 0.1f;

            var currencyCoinsItem = MonoSingleton<HUDController>.Instance.currencyController.GetCurrencyItem(type);

            // Replaced for each reward, so StopAllTweens reaches only the current reward's tweens.
            _startedTweens = new List<Tween>();
            // The HUD counter goes from the current balance to balance plus count after a 1 s
            // delay, while the reward row counts down to 0 at once.
            _startedTweens.Add(DOTween.To(() => old, (x) => { currencyCoinsItem.SetText(x.ToString()); }, old + count, duration).SetEase(Ease.Linear).SetDelay(1));
            _startedTweens.Add(DOTween.To(() => count, (x) => { uiData.SetText(x.ToString()); }, 0, duration).SetEase(Ease.Linear));

            Vector3 pos = currencyCoinsItem.GetIconTransform().position;
            CurrencySettings settings = ResourceManager.GetCurrencySettings();
            GameObject effect = settings.FindEffect(type);

            for (int k = 0; k < flyCount; k++)
            {
                var newCoin = this.InstantiateClone(uiData.currencyImage).rectTransform;
                newCoin.transform.SetParent(CurrencyContainer);
                newCoin.sizeDelta = currencyCoinsItem.currencyImage.rectTransform.sizeDelta;
                newCoin.transform.position = uiData.GetIconTransform().position;
                _startedTweens.Add(newCoin.transform.DOMoveX(pos.x, 0.8f));
                _startedTweens.Add(newCoin.transform.DOMoveY(pos.y, 1f));
                // Destroyed after 1 s, when the longer of its two moves ends.
                Destroy(newCoin.gameObject, 1f);
                AudioAssistant.Shot("CoinsAdd");
                
                if(effect)
                {
                    var flyEffect = Instantiate(effect);
                    flyEffect.transform.position = uiData.GetIconTransform().position;
                    _startedTweens.Add(flyEffect.transform.DOMoveX(pos.x, 0.8f));
                    _startedTweens.Add(flyEffect.transform.DOMoveY(pos.y, 1f));
                    Destroy(flyEffect, 1.5f);
                }

                // One icon leaves every 0.1 s, so the icons cover the counter duration.
                yield return new WaitForSeconds(.1f);
            }
            
            yield return new WaitForSeconds(1f);
        }

        // Set before applying so a later CompleteLevel skips it; CompleteLevel also stops this
        // coroutine, so completion is applied only once.
        _applyProgress = true;
        MonoSingleton<GameController>.Instance.CompleteMatch3Level(rewardsData);
        MonoSingleton<StorageController>.Instance.SaveAll(true);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    void CheckMaxLevel()
    {
        if (ResourceManager.GetGameSettings().useNextButtonInMatch3)
        {
            int nextLevel  = LevelLoadController.CurrentLevel + 1;
            int maxLevel = MonoSingleton<GameController>.Instance.GameSettings.GetMaxMatch3Level(LevelLoadController.Match3Type, LevelLoadController.LevelKey);
            // Example: with a max level of 20, finishing level 19 gives nextLevel 20 and
            // isLastLevel true, so only the quit button shows.
            bool isLastLevel = maxLevel <= nextLevel;

            quitButton.SetActive(isLastLevel);
            playButton.SetActive(!isLastLevel);
            continueButton.SetActive(false);
        }
        else
        {
            quitButton.SetActive(false);
            playButton.SetActive(false);
            continueButton.SetActive(true);
        }
    }

    private void CreateUIRewards()
    {
        for (int i = 0; i < rewardsData.Count; ++i)
        {
            var reward = rewardsData[i];
            var newRewardUI = this.InstantiateClone(templateReward, Sibling.SetAsLastSibling);
            newRewardUI.SetType(reward.type);
            newRewardUI.SetText(reward.count.ToString());

            // If there are several Coins entries, the last one is the one recorded.
            if (reward.type == SoftCurrencyType.Coins)
            {
                coinsReward = reward;
            }

            uiRewardsData.Add(newRewardUI);
        }
    }

    private void ClearUIRewards()
    {
        for (int i = 0; i < uiRewardsData.Count; ++i)
        {
            Destroy(uiRewardsData[i].gameObject);
        }

        uiRewardsData.Clear();
    }

    private void AdditionalCoinsReward(int coinsValue)
    {
        // The bonuses become a new Coins reward only when the level has none; an existing Coins
        // reward is not changed. A bonus total of 0 still adds a zero-coin row.
        if (coinsReward == null)
        {
            coinsReward = new Match3Level.LevelReward { type = SoftCurrencyType.Coins, count = coinsValue };

            var newRewardUI = this.InstantiateClone(templateReward, Sibling.SetAsLastSibling);
            newRewardUI.SetType(SoftCurrencyType.Coins);
            newRewardUI.SetText(coinsValue.ToString());

            rewardsData.Add(coinsReward);
            uiRewardsData.Add(newRewardUI);
        }
    }

    public void SetData(List<Match3Level.LevelReward> rewardsData, int bonus1count, int bonus2count, bool timerLevel = false)
    {
        isAnimationPlayed = false;
        CheckMaxLevel();
        // A non-zero override level is shown instead of the current level.
        var level = LevelLoadController.CurrentOverrideLevel != 0 ? LevelLoadController.CurrentOverrideLevel : LevelLoadController.CurrentLevel;

        if (LevelLoadController.Match3Type == Match3Type.Main || LevelLoadController.Match3Type == Match3Type.Additional)
        {
            LevelNum.text = string.Format(Language.Get("PopupTitle.Level", "Match3"), level);
        }
        else
        {
            var maxLevel = ResourceManager.GetGameSettings().GetMaxMatch3Level(LevelLoadController.Match3Type, LevelLoadController.LevelKey);
            // Example: a max level of 5 gives 4 and the step-format title showing both numbers; a
            // max of 1 gives 0 and the plain title.
            int currentLevel = maxLevel - 1;
            LevelNum.text = currentLevel > 0
                ? string.Format(Language.Get("PopupTitle.LevelStep", "Match3"), level, currentLevel)
                : string.Format(Language.Get("PopupTitle.Level", "Match3"), level);
        }

        bonusItems[0].SetText(bonus1count.ToString());
        // Timer levels hide the second bonus label, but bonus2count still adds to the coin total
        // below.
        bonusItems[1].gameObject.SetActive(!timerLevel);
        if (!timerLevel)
        {
            bonusItems[1].SetText(bonus2count.ToString());
        }

        for (int i = 0; i < bonusItems.Length; ++i)
        {
            bonusItems[i].SetType(SoftCurrencyType.Coins);
        }

        this.rewardsData = rewardsData;
        // Cleared before CreateUIRewards, which records the level's own Coins entry if there is
        // one.
        coinsReward = null;
        int additionalCoins = bonus1count + bonus2count;
        // Old rows are destroyed before new ones are built; the bonus coin row, if one is added,
        // comes last.
        ClearUIRewards();
        CreateUIRewards();
        AdditionalCoinsReward(additionalCoins);
    }

    public void ButtonContinueAction()
    {
        if (IsWindowVisible())
        {
            // Closes the window and applies completion before any booster popup, whose callback
            // then quits.
            CompleteLevel();
            if (TryOpenUnlockBoosterPopup((callback) => { ButtonQuitMatch3Action(); })) { return; }
            ButtonQuitMatch3Action();
        }
    }

    public void ButtonNextLevelAction()
    {
        if (IsWindowVisible())
        {
            CompleteLevel();
            if (TryOpenUnlockBoosterPopup((callback) => { LoadNextLevel(); })) { return; }
            LoadNextLevel();
        }
    }

    /// <summary>
    /// Moves to the next level and opens the task window for it; called directly or from the
    /// booster popup callback.
    /// </summary>
    public void LoadNextLevel()
    {
        HUDController.HideAlice(true);
        LevelLoadController.CurrentLevel++;
        UIMatch3TaskWindow uiWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
        uiWindow.OpenWindow(true);
    }

    public void ButtonQuitMatch3Action()
    {
        MonoSingleton<GameController>.Instance.QuitMatch3Level();
    }

    bool TryOpenUnlockBoosterPopup(System.Action<PopupCallbackParameters> action)
    {
        BoosterType boosterType;
        if(MonoSingleton<GameController>.Instance.BoostersSettings.IsNewBoosterUnlocked(MonoSingleton<GameController>.Instance.GetMatch3Level(), out boosterType))
        {
            // Outside Main levels an unlocked booster shows no popup and records no achievement.
            if (LevelLoadController.Match3Type != Match3Type.Main)
            {
                return false;
            }
            MonoSingleton<Achievements>.Instance.BoosterUnlocked(boosterType);
            unlockBoosterWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIBoosterUnlockedWindow>("BoosterUnlocked");
            unlockBoosterWindow.SetData(boosterType);
            unlockBoosterWindow.OpenPopup(action, false);
            return true;
        }

        return false;
    }

    void StopAllTweens()
    {
        if (_startedTweens != null)
        {
            for (var i = 0; i < _startedTweens.Count; i++)
            {
                var tween = _startedTweens[i];
                tween?.Kill();
            }

            // Nulling the list makes later calls do nothing until the animation builds a new one.
            _startedTweens = null;
        }
    }

    void CompleteLevel()
    {
        // Without a GameController instance nothing happens, and the window is not closed either.
        if (MonoSingleton<GameController>.HasInstance)
        {
            CloseWindow();

            if (!_applyProgress)
            {
                _applyProgress = true;
                MonoSingleton<GameController>.Instance.CompleteMatch3Level(rewardsData);
                MonoSingleton<StorageController>.Instance.SaveAll(true);
            }

            // Stops the reward animation so it cannot apply completion a second time.
            StopAllCoroutines();
            StopAllTweens();
        }
    }

    /// <summary>
    /// Escape acts the same as the Continue button.
    /// </summary>
    public override void TryCloseWindowByEscapeButton()
    {
        ButtonContinueAction();
    }
}
