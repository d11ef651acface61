/*
 * Handles the outcomes and HUD reactions of a standard match-3 level. FinishLevelRoutine reports
 * the win to audio, analytics, achievements and the leaderboard, advances training or business
 * progress by level type, and opens the completion window with the coin figures stored by
 * SendRewardsBeforeConvert and SendRewardsAfterConvert. The fail routines and QuitLevel open their
 * windows and fill in task data only when the session logic is a CollectLevelLogic. As a bottle
 * handler, it turns liquid changes into the HUD score and keeps SessionAssistant.main.processing
 * raised while a bottle is filling.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Match3Engine.Explosions;
using Match3Level;
using Match3Engine.Core.EventSystem;

namespace Match3Engine
{
    public class StandardTaskLogic : Match3TaskLogic, IBoosterHandler, IBottleHandler, IBombDestroyHandler
    {
        protected int coinsBeforeConvert;
        protected int coinsAfterConvert;

        const int MAX_PRIOR = 50;

        public StandardTaskLogic() : base()
        {
            // m_Prior is set to 50 here, while ShareTaskLogic sets 25.
            m_Prior = MAX_PRIOR;
        }

        public override IEnumerator FinishLevelRoutine()
        {
            var rewards = SessionAssistant.logic.Rewards;
            
            AudioAssistant.ShotWithFadeMusic("YouWin", 0.5f, 0.5f,0);
            AudioAssistant.main.PlayMusic("Menu");
            MonoSingleton<Match3AnalyiticsController>.Instance.OnGetCurrency(rewards);
            MonoSingleton<Match3AnalyiticsController>.Instance.EndMatch3(true, false);
            var currentLevelId = MonoSingleton<GameController>.Instance.GetMatch3Level();
            MonoSingleton<Achievements>.Instance.LevelComleted(currentLevelId);
            SocialServices.PostLevelToLeaderBoard(currentLevelId);

            if (LevelLoadController.Match3Type == Match3Type.Training)
            {
                Training.TrainingController.Instance.TryIncreaseCurrentTrainingItemProgress();
            }
            
            if (LevelLoadController.Match3Type == Match3Type.Business)
            {
                MonoSingleton<GameController>.Instance.BuildManager.TryIncreaseCurrentBusinessItemProgress();
            }

            bool IsTimerLogic = SessionAssistant.logic.IsTimerSession;

            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UILevelCompleteWindow>("LevelComplete");
            // The window gets the pre-convert coins and the gain, so 100 before and 150 after pass
            // 100 and 50. Both fields stay 0 until the convert methods have run.
            window.SetData(rewards, coinsBeforeConvert, coinsAfterConvert - coinsBeforeConvert, IsTimerLogic);
            window.OpenWindow();
            yield break;
        }

        public override IEnumerator NoMovesRoutine()
        {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIOutOfMovesWindow>("OutOfMoves");
            // With any other logic type, the window opens without SetData.
            var logic = SessionAssistant.logic as CollectLevelLogic;
            if (logic != null)
            {
                window.SetData(logic.GetMainTaskList(), logic.FailsCount);
            }
            window.OpenWindow();
            yield break;
        }

        public override IEnumerator NoTimeRoutine()
        {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UITimeUpWindow>("TimeUp");
            var logic = SessionAssistant.logic as CollectLevelLogic;
            if (logic != null)
            {
                window.SetData(logic.GetMainTaskList(), logic.FailsCount);
            }
            window.OpenWindow();
            yield break;
        }

        public override IEnumerator LizzardRunAwayRoutine()
        {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UILizardRunAwayWindow>("LizardRunAway");
            var logic = SessionAssistant.logic as CollectLevelLogic;
            if (logic != null)
            {
                window.SetData(logic.GetMainTaskList(), logic.FailsCount);
            }
            window.OpenWindow();
            yield break;
        }

        public override void TryExitFromLevel(System.Action doTryAgain, System.Action doExit)
        {
            // Only the try-again action runs, and only when one is given.
            if (doTryAgain != null)
                doTryAgain();
            return;
        }

        public override void QuitLevel()
        {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuitMatch3Window>("QuitMatch3PopUp");

            // Nothing happens when the window can't be found; otherwise the field is hidden after
            // the window opens.
            if (window)
            {
                CollectLevelLogic logic = SessionAssistant.logic as CollectLevelLogic;
                if (logic != null)
                {
                    // Old task items under TaskItemsContainer are destroyed before the current
                    // task list is set.
                    foreach (Transform child in window.TaskItemsContainer)
                    {
                        Object.Destroy(child.gameObject);
                    }
                    window.SetData(logic.GetMainTaskList());
                }
                window.OpenWindow();
                MonoSingleton<FieldCamera>.Instance.HideField();
            }
        }

        public override void SendRewardsBeforeConvert(List<LevelReward> rewards)
        {
            // The first Coins reward found is used; with none, the count is 0.
            var coins = rewards.Find(x => x.type == SoftCurrencyType.Coins);
            coinsBeforeConvert = coins != null ? coins.count : 0;
            // Slot 14 starts from the pre-convert coin count, and AddCollectItem later writes
            // counts into slots by id.
            HUDController.ResetProgress();
            HUDController.AddSlotToCollectPanel(14);
            HUDController.SetCollectPanelSlotData(14, coinsBeforeConvert);
        }

        public override void SendRewardsAfterConvert(List<LevelReward> rewards)
        {
            var coins = rewards.Find(x => x.type == SoftCurrencyType.Coins);
            // This uses the same lookup as before conversion: the first Coins reward, or 0 when
            // there is none.
            coinsAfterConvert = coins != null ? coins.count : 0;
        }

        public override void AddCollectItem(int slotId, int count)
        {
            // The coin sound plays on every call, whatever the slot.
            AudioAssistant.Shot("CoinsAdd");
            HUDController.SetCollectPanelSlotData(slotId, count);
        }

        public override void ExplosiveChainEnd(Vector3 pos, int length)
        {
            HUDController.ShowExplosionChainPopup(pos, length);
        }

        public void UseBooster(BoosterType type, int count)
        {
            // For achievements, the combined booster counts as one use each of Dynamite and
            // Lightning.
            if (type == BoosterType.DynamiteAndLightning)
            {
                MonoSingleton<Achievements>.Instance.TrackUseBooster(BoosterType.Dynamite);
                MonoSingleton<Achievements>.Instance.TrackUseBooster(BoosterType.Lightning);
            }
            else
            {
                MonoSingleton<Achievements>.Instance.TrackUseBooster(type);
            }
        }

        public void BuyBooster(BoosterType type, int count)
        {
        }

        #region Bottle Handler
        public void OnFill(EnergyBottle bottle)
        {
            AudioAssistant.Shot("FlaskFill");
        }

        public void OnChange(EnergyBottle bottle)
        {
            // The score is the fill ratio, so 5 of 20 gives 0.25. With MaxLiquid 0, the float
            // division yields NaN or infinity.
            HUDController.SetScore(bottle.Liquid / bottle.MaxLiquid);
        }

        public void OnStartFilling(EnergyBottle bottle)
        {
            // The counter is raised at the start of each FilledRoutine and lowered at its end, so
            // it stays above zero while any bottle is filling. Draining raises neither event.
            SessionAssistant.main.processing++;
        }

        public void OnFinishFilling(EnergyBottle bottle)
        {
            SessionAssistant.main.processing--;
        }
        #endregion

        #region bomb explode
        public void OnBomb(int radius, IExplosion explosion, Slot slot)
        {
            // The bomb radius is passed to the animal's animator before its interaction trigger
            // fires.
            MonoSingleton<HUDController>.Instance.ProgressPanel.AnimatedAnimalObject.SetFloat("bomb_radius", radius);
            MonoSingleton<HUDController>.Instance.ProgressPanel.AnimatedAnimalObject.SetTrigger("interact_bombs");
        }

        public void OnBomb(int radius)
        {
        }
        #endregion
    }
}
