/*
 * Brings loaded game state in line with the player's current chapter and day, and can queue one
 * first-use tutorial window. The constructor snapshots the current location index, the day id and
 * the quests database, so QuestSystem and AssetBundlesLoader must already be ready. RepairSave
 * runs the quest status pass first, because the building, unlock and character passes branch on
 * those statuses; the shop, training and business passes come after it. RepairFUE tries the
 * training, building-upgrade, shop and sharing tutorials in that order, and the shared fueShown
 * flag makes the rest return once one of them has opened.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using Business;
using Shop;
using Training;
using UnityEngine;

public class RepairSaveManager {
    /// <summary>
    /// These are captured once in the constructor; later chapter or day changes are not seen by
    /// this instance.
    /// </summary>
    public int locationIndex;
    public int currentDayId;
    public QuestsDatabase questsDatabase;
    public List<QuestsDatabase.AreaQuest> animalQuests = new List<QuestsDatabase.AreaQuest>();
    public List<QuestsDatabase.CharacterQuest> characterQuests = new List<QuestsDatabase.CharacterQuest>();
    /// <summary>
    /// Each Show*FUE method sets this when it opens a window and returns early once it is true, so
    /// one instance opens at most one tutorial.
    /// </summary>
    private bool fueShown;

    public RepairSaveManager() {
        locationIndex = QuestSystem.Instance.GetCurrentChapter().LocationIndex;
        currentDayId = QuestSystem.Instance.GetCurrentChapter().GetCurrentDay().Id;
        questsDatabase = AssetBundlesLoader.Instance.GetQuestsDatabase();
        characterQuests = questsDatabase.characterQuests;
        animalQuests = questsDatabase.animalQuests;
    }

    /// <summary>
    /// All steps share a single try block. An exception in any step skips every later step, and it
    /// is only logged, not rethrown.
    /// </summary>
    public void RepairSave() {
        try {
            // This must run first, because RepairSaveByQuestInfo and RepairCharacters read the
            // statuses it sets.
            RepairQuests();
            RepairSaveByQuestInfo();
            RepairShopItems();
            RepairTrainingItems();
            RepairBussinesItems();
        }
        catch (Exception exception) {
            Debug.Log(exception);
        }
    }

    public void RepairFUE() {
        try {
            ShowTrainingFUE();
            ShowBuildingUpgradeFUE();
            ShowShopFUE();
            ShowSharingFUE();
        }
        catch (Exception exception) {
            Debug.Log(exception);
        }
    }

    /// <summary>
    /// Only quests that are Available and have both a parent day and a parent chapter are touched.
    /// A quest is marked Complete and its follow-up quests are made Available if it lies in an
    /// earlier location, or in the current location on an earlier day. Example: with locationIndex
    /// 2 and currentDayId 5, the rule completes a quest in location 1 or in location 2 day 3 but
    /// leaves one in location 2 day 5. A follow-up quest made Available here is completed as well
    /// only if the loop reaches it later in the collection's order.
    /// </summary>
    private void RepairQuests() {
        var allQuests = QuestSystem.Instance.AllQuests;
        foreach (var questPair in allQuests) {
            var quest = questPair.Value;

            if (quest.Status != Quest.State.Available) continue;
            if (quest.ParentDay == null) continue;
            if (quest.ParentDay.ParentChapter == null) continue;

            if (quest.ParentDay.ParentChapter.LocationIndex < locationIndex) {
                quest.Status = Quest.State.Complete;
                for (int i = 0; i < quest.QuestsOnFinish.Count; i++) {
                    var questName = quest.QuestsOnFinish[i];
                    var resultQuest = QuestSystem.Instance.GetQuestByName(questName);
                    
                    if (resultQuest != null) resultQuest.Status = Quest.State.Available;
                }
            }
            
            // This cannot overlap with the branch above, because the two LocationIndex tests
            // exclude each other; each quest takes at most one branch.
            if (quest.ParentDay.ParentChapter.LocationIndex == locationIndex) {
                var dayId = quest.ParentDay.Id;
                if (dayId < currentDayId) {
                    quest.Status = Quest.State.Complete;
                    for (int i = 0; i < quest.QuestsOnFinish.Count; i++) {
                        var questName = quest.QuestsOnFinish[i];
                        var resultQuest = QuestSystem.Instance.GetQuestByName(questName);
                    
                        if (resultQuest != null) resultQuest.Status = Quest.State.Available;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// For each quest in the database, an Available quest gets its available-phase buildings. A
    /// Complete quest gets its other buildings and may unlock the shop, training, business and
    /// journal areas. Any other status is skipped.
    /// </summary>
    private void RepairSaveByQuestInfo() {
        var questInfos = questsDatabase.quests;
        
        for (int i = 0; i < questInfos.Count; i++) {
            var quest = questInfos[i];
            
            // GetQuestByName can return null, as RepairQuests checks. A database id missing from
            // QuestSystem throws on the next line, and RepairSave's catch then skips all later
            // steps.
            var resultQuest = QuestSystem.Instance.GetQuestByName(quest.id);

            if (resultQuest.Status == Quest.State.Available) {
                RepairBuildings(quest, true);
            }
            else if (resultQuest.Status == Quest.State.Complete) {
                RepairBuildings(quest);
                UnlockShop(quest.id);
                UnlockTraining(quest.id);
                UnlockBusiness(quest.id);
                UnlockAreas(quest.id);
            }
        }
        
        // Runs once after the loop, reading the statuses as they stand after RepairQuests.
        RepairCharacters();
    }

    /// <summary>
    /// isAvailableBuildings picks which entries apply: true for a quest still Available, false (the
    /// default) for a completed one. Customizable buildings are left alone. An entry with a
    /// progress skin sets that skin and calls Build, unless the building is already building or
    /// already wears that skin. An entry without one clears the skin, makes the building
    /// customizable and switches it to its default customize skin.
    /// </summary>
    private void RepairBuildings(QuestsDatabase.QuestInfo questInfo, bool isAvailableBuildings = false) {
        for (int i = 0; i < questInfo.buildings.Count; i++) {
            var questBuilding = questInfo.buildings[i];
            
            if (questBuilding.isAvailableBuilding != isAvailableBuildings) continue;
            
            var building = GameController.Instance.Locations.GetBuildingByName(questBuilding.name);
            // A missing building is logged and skipped, so one bad name does not stop the
            // remaining entries.
            if (building == null) {
                Debug.LogFormat("Building not found {0}", questBuilding.name);
                continue;
            }
            
            if (building.IsCustomizable()) continue;

            if (!string.IsNullOrEmpty(questBuilding.progressSkin)) {
                if (building.InBuilding()) continue;
                if (questBuilding.progressSkin == building.CurrentSkin) continue;

                building.CurrentSkin = questBuilding.progressSkin;
                building.Build();
            }
            else {
                building.CurrentSkin = string.Empty;
                building.MakeCustomizeable();
                building.ChangeCustomizeSkin(building.GetDefaultCustomizeSkin().Name, BuildingTransitionType.MakeCustomizable);
            }
        }
    }
    
    /// <summary>
    /// For each extra match-3 level record, every training whose upgrade matches both type and key
    /// gets currentProgress = level - 1; a record with level 3 sets progress 2. currentProgress is
    /// NonSerialized on UpgradableItem, so it has to be rebuilt from these records.
    /// </summary>
    private void RepairTrainingItems() {
        var additionalMatch3Levels = GameController.Instance.GetProgress().additionalMatch3Levels;
        var settings = TrainingController.Instance.settings;
        for (int i = 0; i < additionalMatch3Levels.Count; i++) {
            var emd = additionalMatch3Levels[i];
            for (int j = 0; j < settings.trainings.Count; j++) {
                var training = settings.trainings[j];
                if (training.upgrade.upgrade.match3Type == emd.type && training.upgrade.upgrade.match3TypeKey == emd.key) {
                    training.upgrade.upgrade.currentProgress = emd.level - 1;
                }
            }
        }
    }
    
    /// <summary>
    /// Unlike the training pass, this matches on key only. Find takes the first record with that
    /// key, and upgrades with no matching record keep their current progress.
    /// </summary>
    private void RepairBussinesItems() {
        var additionalMatch3Levels = GameController.Instance.GetProgress().additionalMatch3Levels;
        var items = GameController.Instance.BuildManager.items;
        for (int i = 0; i < items.Count; i++) {
            var item = items[i];
            for (int j = 0; j < item.upgrades.Count; j++) {
                var upgrade = item.upgrades[j];
                var match3Data = additionalMatch3Levels.Find(x => x.key == upgrade.upgrade.match3TypeKey);
                if (match3Data != null) {
                    upgrade.upgrade.currentProgress = match3Data.level - 1;
                }
            }
        }
    }

    /// <summary>
    /// For each building shop item that was bought, the named skin on its building is marked
    /// unlocked and purchased. Items that were not bought are left unchanged.
    /// </summary>
    private void RepairShopItems() {
        var buildingItems = ShopController.Instance.shopItems.FindAll(x => x is BuildingShopItem);
        for (int i = 0; i < buildingItems.Count; i++) {
            var item = buildingItems[i];
            // The FindAll above keeps only BuildingShopItem, so this cast always succeeds.
            var buildingItem = item as BuildingShopItem;
            var building = GameController.Instance.Locations.GetBuildingByName(buildingItem.buildingName);
            if (building == null) {
                Debug.LogFormat("Building not found {0}", buildingItem.buildingName);
                continue;
            }

            if (item.status == Status.bought) {
                var skin = building.SkinOptions[buildingItem.skinName];
                skin.status = Status.unlocked;
                skin.Purchased = true;
            }
        }
    }

    /// <summary>
    /// For each character quest that is Complete, a character missing from the scene is created at
    /// its stored position, with Vector3.zero as the third argument, and added to the storage
    /// cache. Characters already present are neither moved nor cached again.
    /// </summary>
    private void RepairCharacters() {
        for (int i = 0; i < characterQuests.Count; i++) {
            var characterQuest = characterQuests[i];
            var quest = QuestSystem.Instance.GetQuestByName(characterQuest.questKey);
            if (quest.Status == Quest.State.Complete) {
                var character = GameController.Instance.GetCharacterByName(characterQuest.characterName);
                if (character == null) {
                    GameController.Instance.CreateCharacterInScene(characterQuest.characterName, characterQuest.position, Vector3.zero);
                    // The new character is looked up by name; if it still can't be found, it is
                    // skipped and not cached.
                    var createdCharacter = GameController.Instance.GetCharacterByName(characterQuest.characterName);
                    if (createdCharacter == null) continue;
                    StorageController.Instance.AddCharactersInCache(createdCharacter);
                }
            }
        }
    }

    /// <summary>
    /// This and the next two unlock passes compare the completed quest id with a configured id.
    /// They only ever turn availability on, never off.
    /// </summary>
    private void UnlockShop(string questId) {
        var questIDToUnlockShop = ShopController.Instance.shopPacksStorage.questIDToUnlockShop;
        if (questId == questIDToUnlockShop && !ShopController.Instance.isAvailable) {
            ShopController.Instance.isAvailable = true;
        }
    }
    
    private void UnlockTraining(string questId) {
        var questIDToUnlockTraining = TrainingController.Instance.settings.questIDToUnlockTraining;
        if (questId == questIDToUnlockTraining && !TrainingController.Instance.isAvailable) {
            TrainingController.Instance.isAvailable = true;
        }
    }

    private void UnlockBusiness(string questId) {
        var questIDToUnlockBusiness = GameController.Instance.BuildManager.settings.questIDToUnlockBusiness;
        if (questId == questIDToUnlockBusiness && !GameController.Instance.BuildManager.available) {
            GameController.Instance.BuildManager.available = true;
        }
    }

    /// <summary>
    /// Several area quests can share one questKey, so a single completed quest can unlock more than
    /// one journal area.
    /// </summary>
    private void UnlockAreas(string questId) {
        for (int i = 0; i < animalQuests.Count; i++) {
            var animalQuest = animalQuests[i];
            if (animalQuest.questKey == questId) {
                var areaDict = GameController.Instance.Journal.GetJournalAnimalAreas();
                areaDict[animalQuest.areaKey].Unlocked = true;
            }
        }
    }
    
    /// <summary>
    /// Opens the upgrade tutorial when business is available and its upgrade tutorial is not marked
    /// watched. It also requires the configured tutorial building to exist, be Built and not sit at
    /// maxLvl - 1; with maxLvl 5, a level 4 item gets no tutorial. This method does not set
    /// upgradeFUEWatched.
    /// </summary>
    public void ShowBuildingUpgradeFUE() {
        if(fueShown) return;
        
        var buildingManager = GameController.Instance.BuildManager;
        if (!buildingManager.upgradeFUEWatched && GameController.Instance.BuildManager.available) {
            var item = buildingManager.items.Find(x => x.name == buildingManager.settings.buildingFUEName);
            if(item == null) return;
            if(item.state != BusinessItem.State.Built) return;
            if(item.level == item.maxLvl - 1) return;
            var uiGameFUEWindow = UIMainController.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
            uiGameFUEWindow.OpenWindowInQueue();
            uiGameFUEWindow.LoadFUE(buildingManager.settings.upgradeFUEKey);
            fueShown = true;
        }
    }
    
    /// <summary>
    /// Needs native sharing enabled and a non-empty tutorial name. Unlike the other Show methods,
    /// it records the tutorial as completed in fueData right after queuing the window.
    /// </summary>
    public void ShowSharingFUE() {
        if(fueShown) return;
        
        var settings = SharingManager.Instance.settings;
        var data = StorageController.Instance.data.fueData;
        var gameSettings = GameController.Instance.GameSettings.sharingSettings;

        if (!gameSettings.enableNativeShare) return;
        if (string.IsNullOrEmpty(settings.fueName)) return;
        
        var state = data.IsFueCompleted(settings.fueName);
        if (!state) {
            var uiGameFUEWindow = UIMainController.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
            uiGameFUEWindow.OpenWindowInQueue();
            uiGameFUEWindow.LoadFUE(settings.fueName);
            data.SaveFue(settings.fueName);
            fueShown = true;
        }
    }
    
    /// <summary>
    /// Opens when training is available and its tutorial is not marked watched; this method only
    /// reads that flag and never sets it.
    /// </summary>
    public void ShowTrainingFUE() {
        if(fueShown) return;
        
        var trainingSettings = TrainingController.Instance.settings;
        if (!TrainingController.Instance.isTrainingFUEWatched && TrainingController.Instance.isAvailable) {
            var uiGameFUEWindow = UIMainController.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
            uiGameFUEWindow.OpenWindowInQueue();
            uiGameFUEWindow.LoadFUE(trainingSettings.trainingFUEName);
            fueShown = true;
        }
    }

    /// <summary>
    /// Uses the same pattern as the training tutorial: it needs the shop to be available and the
    /// watched flag to be unset, and it does not set that flag itself.
    /// </summary>
    public void ShowShopFUE() {
        if(fueShown) return;
        
        var shopPacks = ShopController.Instance.shopPacksStorage;
        if (!ShopController.Instance.isShopFUEWatched && ShopController.Instance.isAvailable) {
            var uiGameFUEWindow = UIMainController.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
            uiGameFUEWindow.OpenWindowInQueue();
            uiGameFUEWindow.LoadFUE(shopPacks.shopFUEName);
            fueShown = true;
        }
    }
}
