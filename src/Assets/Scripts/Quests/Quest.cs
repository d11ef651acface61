using System;
using System.Collections.Generic;
using System.Xml;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// A task of the zoo story. An Available quest is started from the journal (or at once when it
    /// autostarts) and plays its cutscene. A building node in the cutscene may start a build timer,
    /// which keeps the quest Building until the player claims the building; otherwise the quest
    /// completes when the cutscene ends. Completing unlocks the quests listed in QuestsOnFinish.
    /// </summary>
    public class Quest
    {
        public enum State
        {
            Locked,
            Available,
            Building,
            Complete
        }

        public const string CUTSCENES_PATH = "QuestsScriptableObjects";

        public string Id = string.Empty;
        public string GroupId = string.Empty;
        public BaseQuestPack QuestPack;
        public QuestDay ParentDay;
        public State Status = State.Locked;
        public bool Autostart;

        /// <summary>
        /// Build time in seconds; 0 builds at once.
        /// </summary>
        public int Duration;

        /// <summary>
        /// Stars paid to start the quest from the journal.
        /// </summary>
        public int Price;

        public string Cutscene = string.Empty;
        public string FinishCutscene = string.Empty;
        public string IconName = string.Empty;
        public string SpeedupCharacter = string.Empty;
        public List<string> QuestsOnFinish = new List<string>();

        /// <summary>
        /// The building whose timed build this quest runs, and the time the timer started.
        /// </summary>
        public string TimedBuilding = string.Empty;
        public int StartTime;

        public static Quest ReadXml(XmlReader reader, BaseQuestPack pack)
        {
            reader.MoveToContent();

            string id = reader.GetAttribute("id");
            if (string.IsNullOrEmpty(id))
            {
                Debug.LogError("Quest without id in pack " + (pack != null ? pack.Id : string.Empty));
                return null;
            }

            Quest quest = new Quest();
            quest.Id = id;
            quest.QuestPack = pack;
            quest.ParentDay = pack as QuestDay;
            quest.GroupId = reader.GetAttribute("group") ?? id;
            quest.Autostart = ReadBool(reader.GetAttribute("autostart"));
            quest.Duration = ReadInt(reader.GetAttribute("duration"));
            quest.Price = ReadInt(reader.GetAttribute("price"));
            quest.Cutscene = reader.GetAttribute("cutscene") ?? string.Empty;
            quest.FinishCutscene = reader.GetAttribute("finishCutscene") ?? string.Empty;
            quest.IconName = reader.GetAttribute("icon") ?? string.Empty;
            quest.SpeedupCharacter = reader.GetAttribute("speedupCharacter") ?? string.Empty;

            string status = reader.GetAttribute("status");
            if (!string.IsNullOrEmpty(status))
                quest.Status = (State)Enum.Parse(typeof(State), status, true);

            string next = reader.GetAttribute("next");
            if (!string.IsNullOrEmpty(next))
            {
                foreach (string questId in next.Split(','))
                {
                    string trimmed = questId.Trim();
                    if (trimmed.Length > 0)
                        quest.QuestsOnFinish.Add(trimmed);
                }
            }

            return quest;
        }

        public string GetQuestIconName()
        {
            return string.IsNullOrEmpty(IconName) ? Id : IconName;
        }

        /// <summary>
        /// Pays the price in stars and starts the quest; false when it is not Available or the
        /// stars are missing.
        /// </summary>
        public bool TryStart()
        {
            if (Status != State.Available)
                return false;

            if (Price > 0 && !MonoSingleton<GameController>.Instance.TrySubstractCurrency(Price, SoftCurrencyType.Stars))
                return false;

            Start();
            return true;
        }

        /// <summary>
        /// Plays the quest's cutscene. The quest completes when the cutscene queue finishes, unless
        /// the cutscene started a build timer.
        /// </summary>
        public void Start()
        {
            if (Status != State.Available)
                return;

            if (string.IsNullOrEmpty(Cutscene))
            {
                OnCutsceneFinished();
                return;
            }

            ActionManager manager = MonoSingleton<ActionManager>.Instance;
            manager.ReadFromScriptableObject(CUTSCENES_PATH, Cutscene, this);
            ActionManager.AddOnFinishCallback(OnCutsceneFinished);
            manager.DoStart();
        }

        private void OnCutsceneFinished()
        {
            if (Status == State.Available)
                Complete();
        }

        public void StartTimer()
        {
            Status = State.Building;
            StartTime = DateTimeUtils.GetCurrentTime();

            Building building = GetTimedBuilding();
            if (building != null)
                building.StartTimedBuild(this);
        }

        /// <summary>
        /// Ticks a Building quest: once the time is up, its building waits for the player's click.
        /// </summary>
        public void Update()
        {
            if (Status != State.Building)
                return;

            Building building = GetTimedBuilding();
            if (building == null)
                return;

            if (building.Parent == null)
                building.Parent = this;

            if (building.CurrentState == Building.State.Building && GetRemainingTime() <= 0)
                building.BuildTimerTimeout();
        }

        public int GetRemainingTime()
        {
            if (Status != State.Building)
                return 0;
            return Mathf.Max(0, StartTime + Duration - DateTimeUtils.GetCurrentTime());
        }

        public int GetSkipPrice()
        {
            return MonoSingleton<GameController>.Instance.GameSettings.GetSpeedUpPrice(GetRemainingTime());
        }

        /// <summary>
        /// Pays coins to end the build timer at once; false when the coins are missing.
        /// </summary>
        public bool SkipTimer()
        {
            if (Status != State.Building)
                return false;

            int price = GetSkipPrice();
            if (price > 0 && !MonoSingleton<GameController>.Instance.TrySubstractCurrency(price, SoftCurrencyType.Coins))
                return false;

            StartTime = DateTimeUtils.GetCurrentTime() - Duration;
            Building building = GetTimedBuilding();
            if (building != null && building.CurrentState == Building.State.Building)
                building.BuildTimerTimeout(true);
            return true;
        }

        public void Complete()
        {
            if (Status == State.Complete)
                return;

            Status = State.Complete;

            Building building = GetTimedBuilding();
            if (building != null && building.InBuilding())
            {
                building.FinishTimedBuild();
                building.UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);
            }

            QuestSystem questSystem = MonoSingleton<QuestSystem>.Instance;
            for (int i = 0; i < QuestsOnFinish.Count; i++)
            {
                Quest next = questSystem.GetQuestByName(QuestsOnFinish[i]);
                if (next != null && next.Status == State.Locked)
                    next.Status = State.Available;
            }

            if (!string.IsNullOrEmpty(FinishCutscene))
            {
                MonoSingleton<ActionManager>.Instance.ReadFromScriptableObject(CUTSCENES_PATH, FinishCutscene, this);
                MonoSingleton<ActionManager>.Instance.DoStart();
            }

            questSystem.OnQuestCompleted(this);
        }

        private Building GetTimedBuilding()
        {
            if (string.IsNullOrEmpty(TimedBuilding) || !GameController.HasInstance || MonoSingleton<GameController>.Instance.Locations == null)
                return null;
            return MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(TimedBuilding);
        }

        private static bool ReadBool(string value)
        {
            return !string.IsNullOrEmpty(value) && bool.Parse(value);
        }

        private static int ReadInt(string value)
        {
            return string.IsNullOrEmpty(value) ? 0 : int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
