/*
 * Drives a character's idle behaviour from action stages loaded out of asset bundles. Load methods
 * fill AvailableActions with stages keyed by name, and StartIdle turns the AI on. Update re-scores
 * conditions about once a second and, while running, draws a weighted random stage into
 * ActionQueue, starts it and ticks it until it finishes. One-shot sets, such as start-game or
 * post-match-3 reactions, set _ClearAfterRun so the character falls back to its default idle
 * afterwards. Click reactions swap in their own collections for a moment and put one stage at the
 * front of the queue.
 */
using Assets.Scripts.Cutscene;
using System.Collections.Generic;
using UnityEngine;
using Passers;
using Assets.Scripts.Quests;

public class MainCharacterAI : MonoBehaviour, IActionOwner
{
    /// <summary>
    /// When set, default idle picks come from its weighted action list, and loaded stages are
    /// stored as copies.
    /// </summary>
    public PassersData passerData { get; set; }
    //============ Params
    public bool MainCharacter;
    public bool AiIsRunning;
    public bool IsPaused;

    public bool IgnoreChapter;
    public bool IgnoreDisable;

    public string characterName;
    public string idleChapter;

    private const string CONFIG_PATH = "CharacterActions";
    private const string ACTION_SCRIPTABLE_PATH = "CharacterActionsScriptableObjects";
    private const string ACTIONS_DEFAULT = "DefaultIdle";
    private const string ACTIONS_START_GAME = "OnStartGame";
    private const string ACTIONS_AFTER_MATCH3 = "OnReturnFromMatch3";
    private const string ACTIONS_CLICK = "ClickActions";

    private const string ACTIONS_AFTER_MATCH3_WIN = "OnMatch3Win";
    private const string ACTIONS_AFTER_MATCH3_LOSE = "OnMatch3Lose";

    public Dictionary<string, ActionStage> AvailableActions = new Dictionary<string, ActionStage>();
    public List<ActionStage> ActionQueue = new List<ActionStage>();
    /// <summary>
    /// Non-null while a click stage runs; it overrides the queue head and blocks further clicks.
    /// </summary>
    private ActionStage currentClickStage;
    public bool IsEnabled = true;

    float _conditionTimer;
    List<string> _keys = new List<string>();
    /// <summary>
    /// When true, finishing the head stage, or finding no passing conditions, reloads the default
    /// idle set.
    /// </summary>
    bool _ClearAfterRun;

    public ActionStage GetCurrentAction()
    {
        if (ActionQueue.Count == 0)
        {
            return null;
        }

        return ActionQueue[0];
    }

    public void Start()
    {
        if (!IsEnabled)
            return;

        if (MainCharacter)
        {
            // Only the main character reacts to match-3 results; OnDestroy unsubscribes.
            GameController.Instance.OnMatch3Completed += LoadAfterMatch3Actions;
        }
    }

    void OnDestroy()
    {
        if(GameController.HasInstance)
            GameController.Instance.OnMatch3Completed -= LoadAfterMatch3Actions;
    }

    public bool LoadDefaultActions()
    {
        ClearActions();
        string actionName = characterName + ACTIONS_DEFAULT;
        string action = GetDefaultActionName(actionName);

        // A passer with weighted idle actions overrides the chapter-based name with a random pick.
        if (passerData != null && passerData.CanGetRandomAction())
        {
            PassersData.IdleActionData randAction = passerData.GetRandomAction();
            action = randAction.name;
        }

        // Returns false when no asset exists under the name; AddRandomActionToQueue then
        // deactivates the object unless ActionManager is running.
        bool res = AddActionStage(action, passerData != null);

        _ClearAfterRun = false;
        if (ResourceManager.GetGeneralSettings().DebugMode)
            Debug.LogFormat("{0} Running", action);
        
        StartIdle();

        return res;
    }

    /// <summary>
    /// Resolves an asset name from most to least specific. With name GuardDefaultIdle, chapter ch1
    /// and day 3: an idleChapter x gives GuardDefaultIdle_x, and IgnoreChapter gives
    /// GuardDefaultIdle. Otherwise it returns GuardDefaultIdle_ch1_3 if that asset exists, else
    /// GuardDefaultIdle_ch1, whose existence is not checked.
    /// </summary>
    public string GetDefaultActionName(string name)
    {
        string chapter = QuestSystem.Instance.CurrentChaperId;
        int day = QuestSystem.Instance.GetCurrentChapter().CurrentDayId;
        string idle = string.Empty;

        if (!string.IsNullOrEmpty(idleChapter))
            return string.Format("{0}_{1}", name, idleChapter);

        if (IgnoreChapter)
            return name;

        idle = string.Format("{0}_{1}", chapter, day);
        string action = string.Format("{0}_{1}", name, idle);

        if (HasActionStages(action))
            return action;

        return string.Format("{0}_{1}", name, chapter);
    }

    public void LoadStartGameActions()
    {
        ClearActions();
        // Falls back to the default idle set when the start-game asset is missing.
        if (!AddActionStage(characterName + ACTIONS_START_GAME, false))
        {
            LoadDefaultActions();
            return;
        }
        _ClearAfterRun = true;
        StartIdle();
    }

    public void LoadAfterMatch3Actions(bool win)
    {
        ClearActions();
        string actionName = characterName + (win ? ACTIONS_AFTER_MATCH3_WIN : ACTIONS_AFTER_MATCH3_LOSE);
        string action = GetDefaultActionName(actionName);
        AddActionStage(action, false);
        _ClearAfterRun = true;
        StartIdle();
    }

    /// <summary>
    /// Replaces both collections with new ones rather than clearing them, so references saved by
    /// StartClickAction keep their old contents.
    /// </summary>
    public void LoadClickActions()
    {
        AvailableActions = new Dictionary<string, ActionStage>();
        ActionQueue = new List<ActionStage>();

        string actionName = characterName + ACTIONS_CLICK;
        bool res = AddActionStage(actionName, false);
    }

    public void ClearActions()
    {
        AvailableActions.Clear();
        Finish();
    }

    public void StartIdle()
    {
        AiIsRunning = true;
    }

    public void BreakStage()
    {
        if (ActionQueue.Count > 0)
        {
            ActionStage stage = ActionQueue[0];
            if (AiIsRunning && stage.IsRunning)
                stage.Stop();
        }
    }

    /// <summary>
    /// Saves the live queue and candidates, then loads click stages into fresh collections and
    /// draws one at random. The drawn stage goes to the front of the saved queue, and the saved
    /// collections are restored, so the click candidates are discarded. Only one click stage can be
    /// active at a time, tracked by currentClickStage.
    /// </summary>
    public void StartClickAction()
    {
        if (AiIsRunning && currentClickStage == null)
        {
            var queue = ActionQueue;
            var avActs = AvailableActions;

            LoadClickActions();
            AddRandomActionToQueue();

            if (ActionQueue.Count > 0)
            {
                currentClickStage = ActionQueue[0];
                queue.Insert(0, currentClickStage);
            }

            AvailableActions = avActs;
            ActionQueue = queue;

            AiIsRunning = true;
        }
    }

    /// <summary>
    /// Claims the stage for this character and rejects it when its conditions fail. With reset,
    /// running stages are stopped and the queue is emptied before the stage is added.
    /// </summary>
    public void AddStageToActionQueue(ActionStage actionStage, bool reset)
    {
        actionStage.Owner = ActionStage.StageType.Character;
        actionStage.ActionOwner = this;
        actionStage.BaseWeight = actionStage.Weight;

        if (!actionStage.UpdateConditions()) return;

        if (reset)
        {            
            for (int i = 0; i < ActionQueue.Count; ++i)
            {
                if (ActionQueue[i].IsRunning)
                    ActionQueue[i].Stop();
            }

            ActionQueue.Clear();
        }

        ActionQueue.Add(actionStage);
    }

    public void Finish()
    {
        if (ActionQueue.Count > 0)
        {
            for (int i = 0; i < ActionQueue.Count; ++i)
            {
                if (ActionQueue[i].IsRunning)
                    ActionQueue[i].Stop();
            }
            ActionQueue.Clear();
        }
        AiIsRunning = false;
    }

    public void Update()
    {
        if (ActionManager.Instance.IsPaused)
        {
            return;
        }

        if (!IsEnabled)
            return;

        _conditionTimer += Time.deltaTime;
        // Every stage is scored even after one passes. If a one-shot set has no passing stage
        // left, the default idle set is reloaded.
        if (_conditionTimer > 1)
        {
            bool found = false;
            foreach (var pair in AvailableActions)
            {
                bool cond = pair.Value.UpdateConditions();
                if (cond)
                    found = true;
            }

            if (_ClearAfterRun && !found)
            {
                LoadDefaultActions();
            }

            _conditionTimer = 0;
        }

        if (AiIsRunning && !IsPaused)
        {
            ActionStage currentStage = GetCurrentAction();

            if (currentClickStage != null)
            {
                currentStage = currentClickStage;
            }

            if (currentStage == null)
            {
                GetNextAction();
            }
            else if (currentStage.IsRunning)
            {
                currentStage.Update();
            }
            else
            {
                // A finished stage leaves the queue head, and for one-shot sets the default idle
                // set is reloaded at once.
                if (currentStage.IsFinished)
                {
                    currentClickStage = null;

                    if (ActionQueue.Count > 0)
                    {
                        ActionQueue.RemoveAt(0);

                        if (_ClearAfterRun)
                        {
                            LoadDefaultActions();
                        }
                    }
                }

                // Start returns false for a stage emptied by Stop, so a finished stage is not
                // replayed. A fresh stage that has not started yet is started here.
                if (!currentStage.IsRunning)
                {
                    currentStage.Start();
                }
            }
        }
    }

    /// <summary>
    /// Pausing force-finishes every queued stage and clears the candidates, which also turns the AI
    /// off. Unpausing turns it back on, and Update then reloads the defaults through GetNextAction.
    /// </summary>
    public void Pause(bool isPause)
    {
        IsPaused = isPause;
        if (isPause && ActionQueue.Count > 0)
        {
            for (int i = 0; i < ActionQueue.Count; ++i)
                ActionQueue[i].ForceFinish();
           
            ClearActions();
            ActionQueue.Clear();
        }

        if (!IsPaused)
            AiIsRunning = true;
    }

    /// <summary>
    /// Disabling stops running stages and empties the queue but keeps the candidates.
    /// </summary>
    public void Enable(bool a)
    {
        IsEnabled = a;
        if (!a && ActionQueue.Count > 0)
        {
            for (int i = 0; i < ActionQueue.Count; ++i)
            {
                if (ActionQueue[i].IsRunning)
                    ActionQueue[i].Stop();
            }
            ActionQueue.Clear();
        }
    }

    private void GetNextAction()
    {
        if(ActionQueue.Count == 0)
            AddRandomActionToQueue();

        if (ActionQueue.Count > 0 && !GetCurrentAction().IsRunning)
        {
            ActionQueue[0].Start();
        }
    }

    public void AddRandomActionToQueue()
    {
        // An empty candidate set triggers a default reload. If that asset is missing, the
        // character object is deactivated unless ActionManager is running.
        if (AvailableActions.Count == 0)
        {
            if (!LoadDefaultActions())
            {
                if (!ActionManager.Instance.IsRunning)
                    gameObject.SetActive(false);
                return;
            }
        }

        _keys.Clear();

        // Each key is added Weight times: with A at weight 3 and B at 1 the buffer is [A, A, A,
        // B], so A is drawn 3 times in 4. Random.Range excludes its upper bound.
        foreach (var pair in AvailableActions)
        {
            pair.Value.UpdateConditions();
            if (pair.Value.Weight >= 1)
            {
                for (int i = 0; i < pair.Value.Weight; ++i)
                    _keys.Add(pair.Key);
            }
        }

        if (_keys.Count == 0)
            return;

        int s = Random.Range(0, _keys.Count);
        // The queue gets a copy that shares the candidate's nodes, and those nodes' ParentStage
        // now points at the copy. Duplicate also resets the nodes to Waiting.
        ActionQueue.Add(AvailableActions[_keys[s]].Duplicate(false));
    }

    public void RemoveActionsStage(string name)
    {
        if (AvailableActions.ContainsKey(name))
            AvailableActions.Remove(name);
    }

    public bool AddActionStage(string path, bool clone = false)
    {
        return AddActionStage(ReadActionStagesFromAsset(path), clone);
    }

    public bool AddActionStage(List<ActionStage> actionStages, bool clone = false)
    {
        if (actionStages == null)
            return false;

        foreach (ActionStage stage in actionStages)
        {
            string stageName = stage.Name;
            if (!AvailableActions.ContainsKey(stageName))
            {
                stage.Owner = ActionStage.StageType.Character;
                stage.ActionOwner = this;
                stage.BaseWeight = stage.Weight;
                // With clone set, a deep copy with conditions is stored instead of the asset's own
                // stage.
                AvailableActions.Add(stageName, !clone ? stage : stage.DuplicateWithConditions(clone));
            }           
        }
        return true;
    }

    bool HasActionStages(string path)
    {
        IdleObject io = MonoSingleton<AssetBundlesLoader>.Instance.GetActionAsset(ACTION_SCRIPTABLE_PATH, path) as IdleObject;
        return io != null;
    }

    List<ActionStage> ReadActionStagesFromAsset(string path)
    {
        IdleObject io = MonoSingleton<AssetBundlesLoader>.Instance.GetActionAsset(ACTION_SCRIPTABLE_PATH, path) as IdleObject;
        if (!io)
        {
            return null;
        }

        List<ActionStage> stages = new List<ActionStage>();
        io.GetActionStages(ref stages);

        return stages;
    }

    /// <summary>
    /// Replaces the caller's name with this character's name when one is set.
    /// </summary>
    public bool TryRenameCharacterName(ref string characterName)
    {
        if (!string.IsNullOrEmpty(this.characterName))
        {
            characterName = this.characterName;
            return true;
        }

        return false;
    }
}
