/*
 * Runs one match-3 level session from setup to finish. Initialize reads the level balance into
 * move or time limits, an energy bottle and a reward list. It also adds mini logics for the field
 * features present and starts either a moves routine or a timer routine. Both routines wait for
 * the first move, then for the limit to run out, and on an incomplete level hand over to the
 * no-moves or no-time flow. Filling the energy bottle drops a rainbow chip onto the field. On
 * finish, a moves session turns leftover rainbows, bombs and moves into coins, or pays them out at
 * once if the player skips, and many steps hold SessionAssistant counters up or wait on its
 * CanIWait and CanIFinish checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3Engine.Abilities;
using Match3Engine.Analyzing;
using Match3Engine.Core;
using Match3Engine.Core.Chipset.Resource;
using Match3Engine.Core.EventSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Scripts.Core;
using Match3Level;

namespace Match3Engine
{
    public class LevelLogic : MonoBehaviour, Match3Engine.Core.EventSystem.ISkipRewardEventHandler
    {
        #region Public fields

        /// <summary>
        /// Raised once by ProcessFirstMove, which then drops every subscriber. Initialize
        /// subscribes a handler that tells each IMatch3TaskLogic about the first move.
        /// </summary>
        public event UnityAction OnFirstMoveMaked;

        /// <summary>
        /// Backing fields for the limits. Writing them directly skips the HUD update that the
        /// TimeLeft and MovesCount setters perform.
        /// </summary>
        protected float _timeLeft;
        protected int _movesCount;
        /// <summary>
        /// Incremented once in each Initialize call and zeroed by ResetAll; nothing else in this
        /// class changes it.
        /// </summary>
        protected int _eventsCount;
        protected int _failsCount;

        /// <summary>
        /// Initialize sets _playing to true and ResetAll sets it to false. _finished is the guard
        /// that lets FinishLevelRoutine run only once.
        /// </summary>
        protected bool _playing = true;
        protected bool _complete;
        protected bool _failed;
        protected bool _finished;
        /// <summary>
        /// True when the level has a time limit and no move limit. It picks TimerRoutine over
        /// MainRoutine, and only a non-timer session converts leftovers on finish.
        /// </summary>
        protected bool _timerSession;

        /// <summary>
        /// Handles to the running session routine, kept so SoftRestart and FinishLevelRoutine can
        /// stop it. Each is set to null when its routine hands over to a fail flow.
        /// </summary>
        protected Coroutine _mainRoutineRef;
        protected Coroutine _timerRoutineRef;
        /// <summary>
        /// Built in Initialize with one component per active field feature, plus a
        /// DragonRocketMiniLogic and an Analyzer. All of them live on this GameObject and are
        /// destroyed in OnDestroy.
        /// </summary>
        protected List<LevelMiniLogic> miniLogics;

        /// <summary>
        /// Initialize may replace this list with the balance's reward list. Coin payouts add to its
        /// Coins entry through GetCoinsReward.
        /// </summary>
        protected List<Match3Level.LevelReward> rewards = new List<Match3Level.LevelReward>();

        #endregion

        #region Public properties

        /// <summary>
        /// The setter stores the value and pushes it to the HUD, so each 0.1 s step of TimerRoutine
        /// shows on screen.
        /// </summary>
        public virtual float TimeLeft
        {
            get { return _timeLeft; }
            set
            {
                _timeLeft = value;
                HUDController.SetTimeLeft(_timeLeft);
            }
        }

        /// <summary>
        /// The setter mirrors every change to the HUD. MainRoutine ends play once this drops to
        /// zero or below.
        /// </summary>
        public virtual int MovesCount
        {
            get { return _movesCount; }
            set
            {
                _movesCount = value;
                HUDController.SetMovesCount(_movesCount);
            }
        }

        public virtual int EventCount
        {
            get { return _eventsCount; }
            set { _eventsCount = value; }
        }

        public int FailsCount { get { return _failsCount; } }

        public virtual bool IsPlaying { get { return _playing; } }
        public virtual bool IsComplete { get { return _complete; } }
        public virtual bool IsFailed { get { return _failed; } }
        public bool IsTimerSession { get { return _timerSession; } }
        /// <summary>
        /// Set once by ProcessFirstMove and never cleared, not even by ResetAll.
        /// </summary>
        public bool IsFirstMoveMaked { get; private set; }
        public virtual bool IsFinished { get { return _finished; } }

        public System.Collections.Generic.List<Match3Level.LevelReward> Rewards
        {
            get
            {
                return rewards;
            }
        }

        /// <summary>
        /// Both read the bottle added in Initialize, so they hold a value only after Initialize has
        /// run.
        /// </summary>
        public float EnergyFillAmount
        {
            get
            {
                return _energyBottle.Liquid;
            }
        }

        public float MaxEnergyFillAmount
        {
            get
            {
                return _energyBottle.MaxLiquid;
            }
        }

        #endregion

        /// <summary>
        /// Returns the first mini logic whose type is T or derives from T, or null when none
        /// matches.
        /// </summary>
        public T GetMatch3MiniLogic<T>() where T : LevelMiniLogic
        {
            return miniLogics.Find(x => x is T) as T;
        }

        /// <summary>
        /// The bottle and its event relays are wired before the balance sets its capacity, and the
        /// limits are read before the session kind is chosen. Each call adds a new EnergyBottle
        /// component and a new set of handlers.
        /// </summary>
        public virtual void Initialize(FieldData fd)
        {
            _skipReward = false;

            _energyBottle = gameObject.AddComponent<EnergyBottle>();

            // Each bottle event is forwarded to every IBottleHandler. The fill event also starts
            // SpentEnergyRoutine through OnEnergyBottleFill, which is subscribed before the fill
            // relay.
            _energyBottle.OnBottleLiquidChange += (EnergyBottle bottle) =>
            {
                EventManager.Notify<IBottleHandler>(x =>
                {
                    x.OnChange(bottle);
                });
            };

            _energyBottle.OnBottleFill += OnEnergyBottleFill;

            _energyBottle.OnBottleFill += (EnergyBottle bottle) =>
            {
                EventManager.Notify<IBottleHandler>(x =>
                {
                    x.OnFill(bottle);
                });
            };

            _energyBottle.OnBottleFillingStart += (EnergyBottle bottle) =>
            {
                EventManager.Notify<IBottleHandler>(x =>
                {
                    x.OnStartFilling(bottle);
                });
            };

            _energyBottle.OnBottleFillingFinish += (EnergyBottle bottle) =>
            {
                EventManager.Notify<IBottleHandler>(x =>
                {
                    x.OnFinishFilling(bottle);
                });
            };

            OnFirstMoveMaked += () =>
            {
                EventManager.Notify<IMatch3TaskLogic>(x =>
                {
                    x.FirstMove();
                });
            };

            GameController.Instance.Match3Entered(true);

            // Initialize balance
            LevelBalance levelBalance = LevelLoadController.currLevelBalance;
            // Without a balance, the level gets a 20-unit bottle and a 50-coin reward, and both
            // limits keep their current values.
            if (levelBalance != null)
            {
                _movesCount = levelBalance.steps;
                _timeLeft = levelBalance.time;

                _energyBottle.SetMaxLiquid(levelBalance.capacity);

                // A capacity of zero or less falls back to 20 so the bottle can still fill.
                if (_energyBottle.MaxLiquid <= 0f)
                {
                    _energyBottle.SetMaxLiquid(20f);
                }

                // With listed rewards, the Coins entry is set to the balance's coin count, or
                // added if missing. Without them, coins are added only when nonzero, plus one star
                // unless withoutReward is set; for example, coins 30 with withoutReward false
                // gives [Coins 30, Stars 1].
                if (0 < levelBalance.levelRewards.Count)
                {
                    rewards = levelBalance.levelRewards;

                    LevelReward coins = levelBalance.levelRewards.Find(x => x.type == SoftCurrencyType.Coins);

                    if (coins != null)
                    {
                        coins.count = levelBalance.coins;
                    }
                    else
                    {
                        rewards.Add(new Match3Level.LevelReward() { type = SoftCurrencyType.Coins, count = levelBalance.coins });
                    }
                }
                else
                {
                    if (levelBalance.coins != 0)
                    {
                        rewards.Add(new Match3Level.LevelReward() { type = SoftCurrencyType.Coins, count = levelBalance.coins });
                    }

                    if (!levelBalance.withoutReward)
                    {
                        rewards.Add(new Match3Level.LevelReward() { type = SoftCurrencyType.Stars, count = 1 });
                    }
                }
            }
            else
            {
                _energyBottle.SetMaxLiquid(20f);
                rewards.Add(new Match3Level.LevelReward() { type = SoftCurrencyType.Coins, count = 50 });
            }

            // This is computed before the 50-move fallback below. Time 60 with steps 0 gives a
            // timer session, time 60 with steps 25 gives a moves session, and both zero gives a
            // 50-move session.
            _timerSession = (_timeLeft > 0 && _movesCount <= 0);
            ++_eventsCount;
            _playing = true;
            miniLogics = new List<LevelMiniLogic>();

            // A mini logic is added only when the field data holds its feature. The features are
            // any cell with yogurt, jam with a positive total, nuts with a positive max, any photo
            // fragments, lizards allowed on the field, or corn with a nonzero chance or max.
            if (HasCoral(fd))
            {
                HoneyMiniLogic honeyLogic = gameObject.AddComponent<HoneyMiniLogic>();
                honeyLogic.Initialize(fd);
                miniLogics.Add(honeyLogic);
            }

            if ((null != fd.jam) && (0 < fd.jam.total))
            {
                JuiceMiniLogic juiceLogic = gameObject.AddComponent<JuiceMiniLogic>();
                juiceLogic.Initialize(fd);
                miniLogics.Add(juiceLogic);
            }
            if ((null != fd.nuts) && (0 < fd.nuts.max))
            {
                NutsMiniLogic nutsLogic = gameObject.AddComponent<NutsMiniLogic>();
                nutsLogic.Initialize(fd);
                miniLogics.Add(nutsLogic);
            }

            if (null != fd.photoFragments && 0 < fd.photoFragments.Length)
            {
                HiddenElemMiniLogic hiddenLogic = gameObject.AddComponent<HiddenElemMiniLogic>();
                hiddenLogic.Initialize(fd);
                miniLogics.Add(hiddenLogic);
            }

            if (null != fd.lizardSettings && 0 < fd.lizardSettings.maxOnField)
            {
                LizardMiniLogic lizardLogic = gameObject.AddComponent<LizardMiniLogic>();
                lizardLogic.Initialize(fd);
                miniLogics.Add(lizardLogic);
            }

            if (null != fd.cornSettings)
            {
                if (fd.cornSettings.chance != 0 || fd.cornSettings.max != 0)
                {
                    FireworkMiniLogic fireWorkLogic = gameObject.AddComponent<FireworkMiniLogic>();
                    fireWorkLogic.Initialize(fd);
                    miniLogics.Add(fireWorkLogic);
                }
            }

            // When neither limit is set, the level falls back to 50 moves so MainRoutine has
            // something to count down.
            if (_movesCount <= 0 && _timeLeft <= 0)
            {
                _movesCount = 50;
                Debug.Log("<color=red>Incorrect level limits! set to default moves 50</color>");
            }

            // A timer session shows int.MaxValue moves and stores it as the start count, so the
            // first-move check fires as soon as anything lowers MovesCount. A moves session stores
            // its real start count for the same check.
            if (_timerSession)
            {
                TimeLeft = _timeLeft;
                MovesCount = _startMovesCount = int.MaxValue;
                _timerRoutineRef = StartCoroutine(TimerRoutine());
            }
            else
            {
                MovesCount = _startMovesCount = _movesCount;
                _mainRoutineRef = StartCoroutine(MainRoutine());
            }

            // These two are added without Initialize and after the routine has started, yet they
            // still count in IsAllMiniLogicsComplete.
            miniLogics.Add(gameObject.AddComponent<DragonRocketMiniLogic>());

            miniLogics.Add(gameObject.AddComponent<Analyzer>());
            HUDController.SetTimeLimitMode(_timerSession);
        }

        /// <summary>
        /// Returns true as soon as any cell in any line has a positive yogurt value, and false when
        /// no cell does.
        /// </summary>
        protected bool HasCoral(FieldData fd)
        {
            foreach (LineData line in fd.lines)
            {
                foreach (CellData cell in line.cells)
                {
                    if (0 < cell.yogurt)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when every mini logic reports complete, including when the list is empty.
        /// </summary>
        protected virtual bool IsAllMiniLogicsComplete()
        {
            foreach (LevelMiniLogic logic in miniLogics)
            {
                if (!logic.IsComplete)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Stops whichever routine handles exist and restarts the routine for the current session
        /// kind. If the first move was already made, the new routine's first-move wait ends at
        /// once.
        /// </summary>
        public virtual void SoftRestart()
        {
            if (_mainRoutineRef != null)
            {
                StopCoroutine(_mainRoutineRef);
            }

            if (_timerRoutineRef != null)
            {
                StopCoroutine(_timerRoutineRef);
            }

            if (_timerSession)
            {
                _timerRoutineRef = StartCoroutine(TimerRoutine());
            }
            else
            {
                _mainRoutineRef = StartCoroutine(MainRoutine());
            }
        }

        /// <summary>
        /// Stops every coroutine on this component, including fly, chain and finish routines. It
        /// then zeroes counters and flags, empties the bottle and resets each mini logic, but
        /// leaves IsFirstMoveMaked, rewards, _startMovesCount and _skipReward unchanged.
        /// </summary>
        public virtual void ResetAll()
        {
            StopAllCoroutines();

            _timeLeft = 0.0f;
            _movesCount = 0;
            _eventsCount = 0;
            _failsCount = 0;

            _playing = false;
            _complete = false;
            _failed = false;
            _finished = false;

            _energyBottle.ResetBottle();

            foreach (LevelMiniLogic logic in miniLogics)
            {
                logic.ResetAll();
            }
        }

        /// <summary>
        /// Walks the list from the end so RemoveAt never shifts an element that has not been
        /// visited yet.
        /// </summary>
        protected virtual void OnDestroy()
        {
            for (int i = miniLogics.Count - 1; 0 <= i; --i)
            {
                Destroy(miniLogics[i]);
                miniLogics.RemoveAt(i);
            }

            Destroy(_energyBottle);
        }

        #region Public gameplay methods

        /// <summary>
        /// Only the first call tells GameController the level started, saves storage and fires the
        /// event. The event is then cleared, so its handlers never run twice.
        /// </summary>
        public void ProcessFirstMove()
        {
            if (IsFirstMoveMaked)
            {
                return;
            }

            IsFirstMoveMaked = true;

            if (GameController.Instance)
            {
                GameController.Instance.Match3LevelStarted(true);
                StorageController.Instance.SaveAll(true);
            }

            OnFirstMoveMaked.SafeCall();
            OnFirstMoveMaked = null;
        }

        public virtual bool Collect(CollectItemData data)
        {
            return false;
        }

        /// <summary>
        /// After completion, a chip's value is paid in coins instead of energy. Otherwise only Bomb
        /// chips give energy, and a chained bomb gives 1.5 times the amount, rounded: energy 4
        /// gives 6. The first bomb of a move is never chained, because CheckForExplosionChain sets
        /// the flag only from the second bomb.
        /// </summary>
        public virtual void CollectEnergy<T>(int energy, T chip) where T : MonoBehaviour
        {
            if (IsComplete)
            {
                CollectCoinsFromBombs(chip.transform, Constants.GetCoinsByChip(chip));
                return;
            }

            if (chip is Bomb)
            {
                CheckForExplosionChain(chip as Bomb);

                Transform trans = chip.transform;
                int toAdd;
                if (_hasExplosionChain)
                {
                    toAdd = Mathf.RoundToInt((float)energy * 1.5f);
                }
                else
                {
                    toAdd = energy;
                }
                StartCoroutine(CollectEnergyFromBombs(trans, toAdd));
            }
        }

        /// <summary>
        /// Same flight as for bombs but without the chain bonus; it does nothing once the level is
        /// complete.
        /// </summary>
        public virtual void CollectEnergy(int energy, Transform position)
        {
            if (IsComplete)
            {
                return;
            }

            StartCoroutine(CollectEnergyFromBombs(position, energy));
        }

        /// <summary>
        /// Holds processing up while the energy flies, so the session does not settle before the
        /// liquid is added. The fly object is destroyed only after its particle system's duration
        /// has passed.
        /// </summary>
        protected IEnumerator CollectEnergyFromBombs(Transform trans, int energy)
        {
            if (trans == null)
            {
                yield break;
            }

            SessionAssistant.main.processing++;

            Vector3 endPos = HUDController.GetEnergyBar().flyEnergyTarget.position;
            GameObject obj = ContentAssistant.main.GetItem("FlyEnergy");
            // The spawn point takes the z of the bar target, so the flight starts at the HUD's
            // depth.
            obj.transform.position = new Vector3(trans.position.x, trans.position.y, endPos.z);
            obj.transform.localScale = Vector3.one * 0.2f;

            float flyDuration = AnimationAssistant.main.CollectCoinFlyTo(obj.transform, endPos, Utils.Rotate2DVec(Vector3.down, UnityEngine.Random.Range(0, 360)) * 2f, 8f);
            yield return new WaitForSeconds(flyDuration);

            ParticleSystem particleSys = obj.GetComponentInChildren<ParticleSystem>();
            StopEmission(particleSys);
            _energyBottle.AddLiquid(energy);
            SessionAssistant.main.processing--;

            yield return new WaitForSeconds(particleSys.main.duration);
            Destroy(obj);
        }

        /// <summary>
        /// Spawns one flying coin per coin. Each adds 1 to the Coins reward for collect slot 14,
        /// 0.1 s after its flight ends. Nothing spawns if the HUD gives no position for that slot.
        /// </summary>
        protected void CollectCoinsFromBombs(Transform trans, int coinsCount)
        {
            if (trans == null)
            {
                return;
            }

            Vector3? endPos = HUDController.GetCollectPanelSlotPos(14);
            if (endPos.HasValue)
            {
                for (int i = 0; i < coinsCount; ++i)
                {
                    GameObject coinObj = ContentAssistant.main.GetItem("FlyCoin");
                    coinObj.transform.position = trans.position;
                    coinObj.transform.localScale = Vector3.one * 0.2f;

                    Vector3 edge = Utils.Rotate2DVec(Vector3.down, UnityEngine.Random.Range(0, 360));
                    float flyDuration = AnimationAssistant.main.CollectCoinFlyTo(coinObj.transform, endPos.Value, Utils.Rotate2DVec(Vector3.down, UnityEngine.Random.Range(0, 360)) * 2f, 5f);

                    StartCoroutine(AddCollectSlotValue(coinObj, 14, 1, flyDuration + 0.1f));
                }
            }
        }

        /// <summary>
        /// A chain is keyed on MovesCount. The first bomb of a new move resets the count and the
        /// position sum. The second bomb in the same move sets the flag and starts
        /// ExplosionChainRoutine once; later bombs only add to the sum and count.
        /// </summary>
        protected void CheckForExplosionChain(Bomb bomb)
        {
            if (MovesCount != _lastChainMovesCount)
            {
                _lastChainMovesCount = MovesCount;
                _chainLength = 1;
                _lastExplosionPos = bomb.transform.position;
                _hasExplosionChain = false;
            }
            else
            {
                _lastExplosionPos += bomb.transform.position;
                ++_chainLength;

                if (_chainLength == 2)
                {
                    _hasExplosionChain = true;

                    StartCoroutine(ExplosionChainRoutine(MovesCount));
                }
            }
        }

        /// <summary>
        /// Polls every 0.055 s and stops after four polls in a row with no new bomb in the same
        /// move, about 0.22 s of quiet. It then reports the mean position and the length capped at
        /// 5; bombs at x 0, 2 and 4 give a sum of 6 over 3, so x 2.
        /// </summary>
        protected IEnumerator ExplosionChainRoutine(int movesCount)
        {
            int chainPrevLength = _chainLength;
            Vector3 explosionPos = _lastExplosionPos;
            int checks = 0;

            while (true)
            {
                yield return new WaitForSeconds(0.055f);

                if (chainPrevLength < _chainLength && MovesCount == movesCount)
                {
                    explosionPos = _lastExplosionPos;
                    chainPrevLength = _chainLength;
                    checks = 0;
                }
                else
                {
                    if (++checks > 3)
                    {
                        break;
                    }
                }
            }

            // If a newer move has started, CheckForExplosionChain has already reset the flag for
            // that move, so it is left alone.
            if (MovesCount == movesCount)
            {
                _hasExplosionChain = false;
            }

            Vector3 pos = explosionPos / (float)chainPrevLength;
            int length = Mathf.Clamp(chainPrevLength, 0, 5);

            EventManager.Notify<IMatch3TaskLogic>(x =>
            {
                x.ExplosiveChainEnd(pos, length);
            });

        }

        public virtual bool CollectionItem(int id)
        {
            return false;
        }

        public virtual bool CanReplaceItem(int id)
        {
            return true;
        }

        #endregion

        #region Gameplay Routines

        /// <summary>
        /// Returns true when the goods were applied, and false for unknown goods and for
        /// ReturnLizards. The session resumes only while the added time or moves leave a positive
        /// limit.
        /// </summary>
        public virtual bool ApplyGoods(Goods goods)
        {
            if (goods is ExtraBundle)
            {
                ExtraBundle bundle = goods as ExtraBundle;
                // Each booster type is announced only when the bundle holds some. That many random
                // chips are then turned into the matching powerup or rainbow.
                EventManager.Notify<IBoosterHandler>(x =>
                {
                    if (0 < bundle.BombsCount)
                    {
                        x.UseBooster(BoosterType.Bomb, bundle.BombsCount);
                    }
                });
                EventManager.Notify<IBoosterHandler>(x =>
                {
                    if (0 < bundle.DynamiteCount)
                    {
                        x.UseBooster(BoosterType.Dynamite, bundle.DynamiteCount);
                    }
                });
                EventManager.Notify<IBoosterHandler>(x =>
                {
                    if (0 < bundle.WarheadsCount)
                    {
                        x.UseBooster(BoosterType.Warhead, bundle.WarheadsCount);
                    }
                });
                EventManager.Notify<IBoosterHandler>(x =>
                {
                    if (0 < bundle.LightningCount)
                    {
                        x.UseBooster(BoosterType.Lightning, bundle.LightningCount);
                    }
                });

                for (int k = 0; k < bundle.BombsCount; k++)
                {
                    FieldAssistant.main.ReplaceRandomChipToPowerup(1);
                }

                for (int j = 0; j < bundle.DynamiteCount; j++)
                {
                    FieldAssistant.main.ReplaceRandomChipToPowerup(2);
                }

                for (int i = 0; i < bundle.WarheadsCount; i++)
                {
                    FieldAssistant.main.ReplaceRandomChipToPowerup(3);
                }

                for (int n = 0; n < bundle.LightningCount; n++)
                {
                    FieldAssistant.main.ReplaceRandomChipToRainbow();
                }

                if (0 < bundle.HammerCount)
                {
                    GameController.Instance.AddBooster(BoosterType.Hammer, bundle.HammerCount);
                }

                HUDController.Instance.hammerButton.Refresh();

                // A bundle adds time in a timer session and moves otherwise, never both.
                if (_timerSession)
                {
                    TimeLeft += bundle.TimeAdd;
                    if (0 < TimeLeft)
                    {
                        SessionAssistant.main.ContinueSession();
                    }
                }
                else
                {
                    SessionAssistant.MovesCount += bundle.MovesCount;
                    if (0 < MovesCount)
                    {
                        SessionAssistant.main.ContinueSession();
                    }
                }

                return true;
            }

            if (goods is ExtraTime)
            {
                TimeLeft += (goods as ExtraTime).Count;
                if (0 < TimeLeft)
                {
                    SessionAssistant.main.ContinueSession();
                }
                return true;
            }

            if (goods is ExtraMoves)
            {
                SessionAssistant.MovesCount += (goods as ExtraMoves).Count;
                // Extra moves resume the session only while the level has not finished.
                if (0 < MovesCount && !SessionAssistant.logic.IsFinished)
                {
                    SessionAssistant.main.ContinueSession();
                }
                return true;
            }

            // Lizards are pushed back, and play resumes only if the lizard logic has not failed
            // after the push.
            if (goods is ReturnLizards)
            {
                if (miniLogics.Find(x => x is LizardMiniLogic))
                {
                    LizardMiniLogic liz = miniLogics.Find(x => x is LizardMiniLogic) as LizardMiniLogic;
                    liz.MoveLizardsDown((goods as ReturnLizards).Count);
                    if (!liz.IsFailed)
                    {
                        SessionAssistant.main.ContinueSession();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// First waits for the move count to leave its start value, which counts as the first move,
        /// then waits for moves to run out. After locking input and waiting for the field to
        /// settle, an incomplete level counts a fail and hands over to NoMovesRoutine. A completed
        /// level ends the routine with no further step.
        /// </summary>
        protected virtual IEnumerator MainRoutine()
        {
            while (!IsFirstMoveMaked)
            {
                if (_movesCount == _startMovesCount)
                {
                    yield return 0;
                }
                else
                {
                    ProcessFirstMove();
                }
            }

            while (MovesCount > 0)
            {
                yield return null;
            }

            ControlAssistant.LockInput();
            yield return Utils.WaitFor(() => SessionAssistant.main.CanIFinish(), 0.5f);

            if (!IsComplete)
            {
                MovesCount = 0;
                ++_failsCount;
                _mainRoutineRef = null;
                StartCoroutine(NoMovesRoutine());
            }
        }

        /// <summary>
        /// Same shape as MainRoutine, but counts TimeLeft down in 0.1 s steps; 60 s takes 600
        /// steps.
        /// </summary>
        protected virtual IEnumerator TimerRoutine()
        {
            while (!IsFirstMoveMaked)
            {
                if (_movesCount == _startMovesCount)
                {
                    yield return 0;
                }
                else
                {
                    ProcessFirstMove();
                }
            }

            WaitForSeconds wait_100 = new WaitForSeconds(0.1f);

            while (0.0f < TimeLeft)
            {
                yield return wait_100;
                TimeLeft -= 0.1f;
            }

            ControlAssistant.LockInput();
            yield return StartCoroutine(Utils.WaitFor(() => SessionAssistant.main.CanIFinish(), 0.5f));

            if (!IsComplete)
            {
                // Written to the field rather than the property, so the HUD keeps its last shown
                // value.
                _timeLeft = 0;
                ++_failsCount;
                _timerRoutineRef = null;
                StartCoroutine(NoTimeRoutine());
            }
        }

        private void OnEnergyBottleFill(EnergyBottle bottle)
        {
            StartCoroutine(SpentEnergyRoutine());
        }

        /// <summary>
        /// The processing, animate and matching counters are raised together and lowered together
        /// on both exits. A missing decrement would leave the session waiting for ever. The bottle
        /// is emptied only at the end, after the rainbow is placed or no slot was found.
        /// </summary>
        protected virtual IEnumerator SpentEnergyRoutine()
        {
            SessionAssistant.main.processing++;

            yield return new WaitUntil(() => SessionAssistant.main.CanIWait());

            SessionAssistant.main.animate++;
            SessionAssistant.main.matching++;

            HUDController.GetEnergyBar().PlayFilledAnim();

            AudioAssistant.Shot("CreateRainbow");

            float startWaitTime = Time.time;

            // diff is taken right after startWaitTime, so it is zero here and the wait lasts the
            // full 0.2 s.
            float diff = Time.time - startWaitTime;
            if (diff < 0.2f)
            {
                yield return new WaitForSeconds(0.2f - diff);
            }

            HUDController.GetEnergyBar().StopFilledAnim();
            HUDController.GetEnergyBar().HideRainbow();

            Vector3 pos = HUDController.GetEnergyBar().GetChipBornPos();
            pos.z = 0f;
            // With no slot for a rainbow, the energy bar is restored and the bottle emptied so it
            // can fill again.
            Slot slot = GetRandomSlotToReplaceChipByRainbow();
            if (slot == null)
            {
                StartCoroutine(HUDController.GetEnergyBar().PlayRefreshAnim());
                HUDController.GetEnergyBar().ShowRainbow();
                SessionAssistant.main.animate--;
                SessionAssistant.main.matching--;
                SessionAssistant.main.processing--;
                _energyBottle.ResetBottle();
                yield break;
            }
            Chip chip = FieldAssistant.main.GetNewRainbow(slot.x, slot.y, pos, true, 0);

            float animDuration = AnimationAssistant.main.NewRainbowFlyTo(chip.transform, slot.transform.position, Utils.Rotate2DVec(Vector3.left * 2.0f, UnityEngine.Random.Range(-30, 30)), 0.9f, 0.9f, 1.5f, 0.8f, 12f);
            // The chip is drawn on the Particles layer while flying and moved back to Default once
            // it sits in its slot.
            chip.artRootComponent.SetLayer("Particles");

            yield return new WaitForSeconds(0.3f);
            StartCoroutine(HUDController.GetEnergyBar().PlayRefreshAnim());
            HUDController.GetEnergyBar().ShowRainbow();

            yield return new WaitForSeconds(animDuration - 0.3f);

            // The current chip is destroyed, and the routine waits until the slot is empty before
            // SetChip places the rainbow.
            if (slot.GetChip())
            {
                slot.GetChip().DestroyChip(false);
            }

            yield return new WaitWhile(() => slot.GetChip() != null);

            slot.SetChip(chip);
            chip.artRootComponent.SetLayer("Default");

            SessionAssistant.main.animate--;
            SessionAssistant.main.matching--;
            SessionAssistant.main.processing--;

            _energyBottle.ResetBottle();
        }

        /// <summary>
        /// Accepts empty slots and slots whose chip is neither of bonus type Bonus nor a Lizard.
        /// Slots that SessionAssistant reports as locked are skipped.
        /// </summary>
        protected virtual Slot GetRandomSlotToReplaceChipByRainbow()
        {
            Slot slot = FieldAssistant.main.GetRandomSlotToReplaceChip(false, (s) => { return null == s.GetChip() || (null != s.GetChip() && s.GetChip().bonus != Chip.BonusType.Bonus && s.GetChip().chipType != "Lizard"); }, true, true, (s) => { return !SessionAssistant.IsSlotLocked(s, false); });
            return slot;
        }

        private void DetachDestroyParticleSystem(ParticleSystem system)
        {
            if (system == null)
            {
                return;
            }

            system.transform.parent = null;
            var em = system.emission;
            em.enabled = false;
            GameObject.Destroy(system.gameObject, 2.0f);
        }

        /// <summary>
        /// Turns off emission only, so particles already emitted play out. CollectEnergyFromBombs
        /// waits the system's duration for this reason.
        /// </summary>
        private void StopEmission(ParticleSystem system)
        {
            var em = system.emission;
            em.enabled = false;
        }

        /// <summary>
        /// Adds a Coins entry to rewards if none exists. The coin count shown is the running total, not the
        /// amount added.
        /// </summary>
        protected virtual IEnumerator AddCollectSlotValue(GameObject go, int slotId, int count, float delay)
        {
            WaitForSeconds wait = new WaitForSeconds(delay);
            yield return wait;

            // The Coins entry is fetched after the delay, so an entry created in the meantime is
            // reused.
            Match3Level.LevelReward coins = GetCoinsReward();
            coins.count += count;

            EventManager.Notify<IMatch3TaskLogic>(x =>
            {
                x.AddCollectItem(slotId, coins.count);
            });

            Destroy(go);
        }

        /// <summary>
        /// The Coins entry of rewards, added with a count of 0 if there is none.
        /// </summary>
        private Match3Level.LevelReward GetCoinsReward()
        {
            Match3Level.LevelReward coins = rewards.Find(x => x.type == SoftCurrencyType.Coins);
            if (coins == null)
            {
                coins = new Match3Level.LevelReward() { type = SoftCurrencyType.Coins, count = 0 };
                rewards.Add(coins);
            }
            return coins;
        }

        /// <summary>
        /// Immediate form used when rewards are skipped; handlers receive the new running total.
        /// </summary>
        private void AddCollectSlotValue(int slotId, int count)
        {
            Match3Level.LevelReward coins = GetCoinsReward();
            coins.count += count;

            EventManager.Notify<IMatch3TaskLogic>(x =>
            {
                x.AddCollectItem(slotId, coins.count);
            });
        }

        /// <summary>
        /// Starts the finish flow only for a completed level that is not already finished.
        /// </summary>
        public void CheckComplete()
        {
            if (IsComplete && !IsFinished)
            {
                StartCoroutine(FinishLevelRoutine());
            }
        }

        /// <summary>
        /// Starts the finish flow whatever the completion state. FinishLevelRoutine's own guard
        /// stops a second run.
        /// </summary>
        public void ForceFinish()
        {
            if (!_finished)
            {
                StartCoroutine(FinishLevelRoutine());
            }
        }

        /// <summary>
        /// Waits for the field to settle, pauses the session and hides the field. It then runs each
        /// routine the IMatch3TaskLogic handlers return, one after another in the order collected.
        /// </summary>
        protected virtual IEnumerator NoMovesRoutine()
        {
            yield return Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.5f);

            SessionAssistant.main.PauseSession();
            yield return MonoSingleton<FieldCamera>.Instance.HideFieldRoutine();

            List<IEnumerator> noMovesRoutines = new List<IEnumerator>();

            EventManager.Notify<IMatch3TaskLogic>(x =>
            {
                noMovesRoutines.Add(x.NoMovesRoutine());
            });

            for (int i = 0; i < noMovesRoutines.Count; i++)
            {
                yield return StartCoroutine(noMovesRoutines[i]);
            }
        }

        /// <summary>
        /// Same sequence as NoMovesRoutine, but collects each handler's NoTimeRoutine.
        /// </summary>
        protected virtual IEnumerator NoTimeRoutine()
        {
            yield return StartCoroutine(Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.5f));

            SessionAssistant.main.PauseSession();
            yield return StartCoroutine(MonoSingleton<FieldCamera>.Instance.HideFieldRoutine());

            List<IEnumerator> noTimeRoutines = new List<IEnumerator>();

            EventManager.Notify<IMatch3TaskLogic>(x =>
            {
                noTimeRoutines.Add(x.NoTimeRoutine());
            });

            for (int i = 0; i < noTimeRoutines.Count; i++)
            {
                yield return StartCoroutine(noTimeRoutines[i]);
            }
        }

        /// <summary>
        /// Marks the level finished before any wait, so later CheckComplete or ForceFinish calls
        /// stop at the guard. In debug mode it stops right after that, with input still unlocked.
        /// </summary>
        protected IEnumerator FinishLevelRoutine()
        {
            if (_finished)
            {
                yield break;
            }

            // _finished is false here, so this sets it to true.
            _finished = !_finished;

            if (FUEController.fueInProgress != null)
            {
                FUEController.fueInProgress.popup.HideWindowImmediately();
                FUEController.fueInProgress.StopAllCoroutines();
            }

            if (__debugMode)
            {
                yield break;
            }

            ControlAssistant.LockInput();
            HUDController.HiddenLockBoosterButton(true);

            if (GameController.HasInstance)
            {
                GameController.Instance.Match3LevelStarted(false);
                GameController.Instance.Match3Entered(false);
            }

            if (StorageController.HasInstance)
            {
                StorageController.Instance.SaveAll(true);
            }

            // Handlers see the rewards before conversion and again after it, once coins from
            // converted leftovers have been added.
            EventManager.Notify<IMatch3TaskLogic>(x =>
            {
                x.SendRewardsBeforeConvert(rewards);
            });

            yield return new WaitUntil(() => SessionAssistant.main.CanIFinish());

            ChipsetResource finishChipset = ResourceManager.GetResource<ChipsetResource>("Match3/ChipsetResource");

            if (finishChipset)
            {
                ChipSet.SetChipset(finishChipset.GetChipSet());
            }

            // Only a moves session converts leftovers. This object listens for the skip event only
            // while that conversion runs.
            if (_timerSession)
            {
                StopCoroutine(_timerRoutineRef);
                _timerRoutineRef = null;
            }
            else
            {
                StopCoroutine(_mainRoutineRef);
                _mainRoutineRef = null;

                EventManager.AddHandler(this);
                HUDController.ShowSkipEndButton();
                yield return ConvertToRewardRoutine();
                EventManager.RemoveHandler(this);
                HUDController.HideSkipEndButton();
            }

            // After a skip, the settle wait before hiding the field is also left out.
            if (!_skipReward)
            {
                yield return Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 1f);
            }

            yield return MonoSingleton<FieldCamera>.Instance.HideFieldRoutine();

            EventManager.Notify<IMatch3TaskLogic>(x =>
            {
                x.SendRewardsAfterConvert(rewards);
            });

            SessionAssistant.main.EndSession();
            HUDController.HiddenLockBoosterButton(false);

            List<IEnumerator> finishRoutines = new List<IEnumerator>();

            EventManager.Notify<IMatch3TaskLogic>(x =>
            {
                finishRoutines.Add(x.FinishLevelRoutine());
            });

            for (int i = 0; i < finishRoutines.Count; i++)
            {
                yield return StartCoroutine(finishRoutines[i]);
            }
        }

        /// <summary>
        /// Converts rainbows, then bombs, then moves, which spawn bombs of their own. The final
        /// loop keeps detonating until GetConvertableBombs finds none. A skip ends each step and
        /// pays the rest out at once.
        /// </summary>
        private IEnumerator ConvertToRewardRoutine()
        {
            yield return Utils.WaitFor(() => SessionAssistant.main.CanIFinish(), 0.15f);

            yield return ConvertRainbowsRoutine();
            yield return ConvertBombsRoutine();
            yield return ConvertMovesRoutine();

            if (!_skipReward)
            {
                yield return Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.1f);
            }

            while (!_skipReward && HaveBombs())
            {
                yield return ConvertBombsRoutine();
                yield return Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.1f);
            }
        }

        /// <summary>
        /// Destroys convertible rainbows one at a time, with a settle wait between them. After a
        /// skip, each remaining rainbow pays 3 coins and sends one IRainbowHandler notification: 2
        /// left gives 6 coins and two notifications.
        /// </summary>
        private IEnumerator ConvertRainbowsRoutine()
        {
            List<Chip> rainbowList = GetConvertableRainbows();

            while (0 < rainbowList.Count && !_skipReward)
            {
                int randIndex = UnityEngine.Random.Range(0, rainbowList.Count - 1);
                Chip chip = rainbowList[randIndex];

                if (chip.parentSlot != null)
                {
                    Slot replaceSlot = FieldAssistant.main.GetRandomSlotToReplaceChip();
                    // Points the chip's prevSlot at the entry for a randomly picked slot and
                    // clears LockDestroy before destroying it.
                    chip.prevSlot = FieldAssistant.main.allSlotsForChip.Find(x => x.slot == replaceSlot);
                    chip.LockDestroy = false;
                    chip.DestroyChip(true);
                }

                rainbowList.RemoveAt(randIndex);

                yield return Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.1f);
            }

            if (_skipReward && 0 < rainbowList.Count)
            {
                AddCollectSlotValue(14, 3 * rainbowList.Count);

                for (int i = 0; i < rainbowList.Count; ++i)
                {
                    EventManager.Notify<IRainbowHandler>(x =>
                    {
                        x.OnRainbow();
                    });
                }
            }
        }

        /// <summary>
        /// Detonates convertible bombs every 0.1 s. After a skip, each remaining bomb pays its
        /// radius plus one in coins, so radius 0 gives 1 and radius 1 gives 2.
        /// </summary>
        private IEnumerator ConvertBombsRoutine()
        {
            List<Chip> bombList = GetConvertableBombs();
            WaitForSeconds wait = new WaitForSeconds(0.1f);

            while (0 < bombList.Count && !_skipReward)
            {
                int randIndex = UnityEngine.Random.Range(0, bombList.Count - 1);
                bombList[randIndex].DestroyChip(true);
                bombList.RemoveAt(randIndex);
                yield return wait;
            }

            if (_skipReward && 0 < bombList.Count)
            {
                for (int i = 0; i < bombList.Count; ++i)
                {
                    // radius is captured in each iteration, so every notification carries its own
                    // bomb's value.
                    int radius = (bombList[i] as Bomb).Radius;
                    AddCollectSlotValue(14, radius + 1);
                    EventManager.Notify<IBombDestroyHandler>(n =>
                    {
                        n.OnBomb(radius);
                    });
                }
            }
        }

        /// <summary>
        /// Spends moves in batches of at most 15, turning each move into a bomb on a random slot;
        /// 20 moves left gives a batch of 15, then 5. Each batch is followed by a 0.5 s pause and
        /// the detonation of the bombs. After a skip, each remaining move pays one coin.
        /// </summary>
        private IEnumerator ConvertMovesRoutine()
        {
            int count = 0;
            WaitForSeconds bombSpawnDelay = new WaitForSeconds(0.5f);

            while (0 < MovesCount && !_skipReward)
            {
                yield return Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.1f);
                count = Mathf.Min(MovesCount, 15);

                while (0 < count && !_skipReward)
                {
                    --count;
                    // The move is spent even when no slot is found, so the batch always counts
                    // down.
                    MovesCount -= 1;
                    Slot replaceSlot = FieldAssistant.main.GetRandomSlotToReplaceChip();

                    if (replaceSlot)
                    {
                        AudioAssistant.Shot("CreateBomb");

                        GameObject spawnEffect = ContentAssistant.main.GetItem("Bomb_Appear");
                        spawnEffect.transform.position = replaceSlot.transform.position;

                        // About one bomb in ten gets radius 1 instead of 0.
                        int powerupRadius = (UnityEngine.Random.value < 0.1f) ? 1 : 0;

                        yield return AddPowerupWithDelay(replaceSlot.x, replaceSlot.y, powerupRadius, 0.1f);
                    }
                }

                yield return bombSpawnDelay;
                yield return ConvertBombsRoutine();
            }

            if (_skipReward && 0 < MovesCount)
            {
                AddCollectSlotValue(14, MovesCount);
            }
        }

        protected virtual IEnumerator AddPowerupWithDelay(int x, int y, int radius, float delay)
        {
            yield return new WaitForSeconds(delay);
            FieldAssistant.main.AddPowerup(x, y, radius, 0, 0);
        }

        /// <summary>
        /// Keeps only bombs in a slot with no block, no HoneyAbility and no BlockAbility, and with
        /// no abilities on the bomb itself.
        /// </summary>
        private List<Chip> GetConvertableBombs()
        {
            List<Chip> res = new List<Chip>();

            if (FieldAssistant.main.HasCachedItems(typeof(Bomb)))
            {
                List<MonoBehaviour> bombs = FieldAssistant.main.GetCachedItems(typeof(Bomb));
                foreach (MonoBehaviour mb in bombs)
                {
                    Bomb bomb = mb as Bomb;

                    if (bomb.parentSlot != null)
                    {
                        Slot slot = bomb.parentSlot.slot;
                        if (slot.GetBlock() == null && slot.GetAbility<HoneyAbility>() == null && slot.GetAbility<BlockAbility>() == null && bomb.EmptyAbilityList)
                        {
                            res.Add(bomb);
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Applies the same filter as GetConvertableBombs to the chips of cached Rainbow items,
        /// skipping chips that have no slot.
        /// </summary>
        private List<Chip> GetConvertableRainbows()
        {
            List<Chip> res = new List<Chip>();

            if (FieldAssistant.main.HasCachedItems(typeof(Rainbow)))
            {
                List<MonoBehaviour> rainbows = FieldAssistant.main.GetCachedItems(typeof(Rainbow));
                foreach (MonoBehaviour mb in rainbows)
                {
                    Chip chip = (mb as Rainbow).GetChip();

                    if (chip.parentSlot == null)
                    {
                        continue;
                    }

                    Slot slot = chip.parentSlot.slot;
                    if (slot.GetBlock() == null && slot.GetAbility<HoneyAbility>() == null && slot.GetAbility<BlockAbility>() == null && chip.EmptyAbilityList)
                    {
                        res.Add(chip);
                    }
                }
            }

            return res;
        }

        private bool HaveBombs()
        {
            return 0 < GetConvertableBombs().Count;
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Baseline for first-move detection in both routines: the starting move count, or
        /// int.MaxValue in a timer session.
        /// </summary>
        protected int _startMovesCount;
        /// <summary>
        /// When set, FinishLevelRoutine stops right after marking the level finished.
        /// </summary>
        internal bool __debugMode;

        // Explosion chain logic
        protected int _lastChainMovesCount;
        /// <summary>
        /// Sum of the positions of the current move's bombs; dividing it by _chainLength gives the
        /// chain's centre.
        /// </summary>
        protected Vector3 _lastExplosionPos;
        protected int _chainLength;
        /// <summary>
        /// True from the second bomb of a move until ExplosionChainRoutine ends or a new move
        /// starts. While true, CollectEnergy gives the 1.5 times bonus.
        /// </summary>
        protected bool _hasExplosionChain;

        private EnergyBottle _energyBottle;
        /// <summary>
        /// Cleared in Initialize and set by OnSkipReward; ResetAll leaves it as it is.
        /// </summary>
        private bool _skipReward;

        #endregion

        #region Called by the system methods

        /// <summary>
        /// Received only between EventManager.AddHandler and RemoveHandler in FinishLevelRoutine,
        /// while leftovers are being converted.
        /// </summary>
        void Match3Engine.Core.EventSystem.ISkipRewardEventHandler.OnSkipReward()
        {
            _skipReward = true;
        }

        #endregion
    }
}
