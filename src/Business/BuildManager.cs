/*
 * Places business buildings onto build zones and handles the build, move, cancel and remove
 * actions. OnInit fetches the build panel and loads items from the settings asset, and
 * LoadBuildings then spawns a building for each built item. StartBuild, StartMove and ForceBuild
 * pick a zone and either confirm at once or open UIBuildPanel. The panel then calls back into
 * ConfirmBuild, Cancel or Remove, and each of these resets buildMode, the panel buttons and the
 * zone highlights. The businessBuilding field is the building in progress and is shared with
 * UIBuildPanel and BusinessBuilding.SetBuildZone. Methods that use m_buildPanel directly need
 * OnInit, or the BuildPanel getter, to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Match3Engine;


namespace Business
{
    public class BuildManager : MonoSingleton<BuildManager>
    {
        /// <summary>
        /// Localization keys that ShowZonesFullPopup reads from the "Business" group.
        /// </summary>
        private const String ZONES_FULL_TITLE = "ZonesFull.Title";
        private const String ZONES_FULL_BUTTON = "ZonesFull.Button";

        public bool available;
        public bool upgradeFUEWatched;

        public List<BusinessItem> items;
        /// <summary>
        /// Filled from child components in Init, and BuildZone also adds or removes itself on
        /// Start, OnEnable and OnDisable.
        /// </summary>
        public List<BuildZone> zones = new List<BuildZone>();
        /// <summary>
        /// Set true only in StartBuild's multi-zone branch. UIBuildPanel.Update reads it to accept
        /// zone clicks, and BusinessBuilding.SetBuildZone reads it to turn a vacated zone green.
        /// </summary>
        public bool buildMode;
        /// <summary>
        /// The building last spawned or selected, which Cancel, ConfirmBuild and Remove act on.
        /// After LoadBuildings it points at the last restored building.
        /// </summary>
        public BusinessBuilding businessBuilding;
        /// <summary>
        /// Zone the building stood in when StartMove began; Cancel returns an already built
        /// building to it.
        /// </summary>
        private BuildZone _lastBuildZone;
        /// <summary>
        /// Item whose current upgrade gets level-complete progress in
        /// TryIncreaseCurrentBusinessItemProgress.
        /// </summary>
        public BusinessItem currentBusinessItem;

        public BusinessSettings settings;

        /// <summary>
        /// Filled only by the BuildPanel getter; the other methods use this field directly.
        /// </summary>
        private UIBuildPanel m_buildPanel;
        private UIQuestJournalWindow m_journalWindow;
        private UIServicePopup m_servicePopup;


        protected override void Init()
        {
            base.Init();

            // Replaces the list with the zones under this object. Zones elsewhere in the scene add
            // themselves from BuildZone.
            zones = GetComponentsInChildren<BuildZone>().ToList();
        }

        public void OnInit()
        {
            // Reading the property is what fills m_buildPanel, which the three calls below then
            // use.
            if (BuildPanel == null)
            {
                Debug.LogException(new NullReferenceException("Cant find build panel, maybe init in match3 scene, maybe not. Who knows, who cares."));
                return;
            }

            m_buildPanel.CancelSetInteractable(false);
            m_buildPanel.ConfirmSetInteractable(false);
            m_buildPanel.RemoveSetInteractable(false);

            LoadItemsList();
        }

        public void LoadItemsList()
        {
            // A fresh list is passed to the settings asset's SetBusinessItems, so any previously
            // loaded items and their state are no longer referenced here.
            items = new List<BusinessItem>();
            settings = AssetBundlesLoader.Instance.GetBusinessPackSettingsAsset(null, "BusinessSettings");
            settings.SetBusinessItems(items);
        }

        /// <summary>
        /// Rebuilds the scene for saved items. Zone id 0 or an id that matches no zone sends the
        /// item back to AvailableFree instead of spawning a building.
        /// </summary>
        public void LoadBuildings()
        {
            if (items != null) {
                foreach (BusinessItem i in items) {
                    if (i.state == BusinessItem.State.Built) {
                        BuildZone zone = FindBuildZoneByID(i.buildZoneID);

                        if (i.buildZoneID == 0 || zone == null) {
                            i.state = BusinessItem.State.AvailableFree;
                            continue;
                        }

                        businessBuilding = (Instantiate(i.businessBuildingPrefab) as GameObject).GetComponent<BusinessBuilding>();
                        i.businessBuilding = businessBuilding;
                        businessBuilding.item = i;
                        businessBuilding.SetVisible();
                        businessBuilding.SetBuildZone(zone);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search that returns the first item with the given name, or null when there is no
        /// match or the list is not loaded.
        /// </summary>
        public BusinessItem GetItemWithName(string name)
        {
            if (items != null) {
                foreach (BusinessItem i in items) {
                    if (i.name == name)
                        return i;
                }
            }
            return null;
        }

        public BuildZone FindBuildZoneByID(int id)
        {
            // Returns the first zone with that id, or null when none matches.
            int x = zones.FindIndex(z => z.id == id);
            return x == -1 ? null : zones[x];
        }

        /// <summary>
        /// Candidate zones have the item's build type and are either empty or already the item's
        /// own zone. For example, an item with zone id 0 and empty matching zones 5 and 7 (in that
        /// list order) targets zone 5 and enters picker mode. With no candidates it shows the popup
        /// and cancels. With one candidate it places the building there, confirming at once when
        /// the item is bought or free.
        /// </summary>
        public void StartBuild(BusinessItem item)
        {
            //create instance of building if doesn't exist yet
            if (item.businessBuilding == null) {
                businessBuilding = (Instantiate(item.businessBuildingPrefab) as GameObject).GetComponent<BusinessBuilding>();
                item.businessBuilding = businessBuilding;
                businessBuilding.item = item;
                businessBuilding.Disable();
            }
            else {
                // Reuses the existing building so that a move keeps the same object.
                businessBuilding = item.businessBuilding;
            }
            //Set current build zone
            var possibleZones = zones.FindAll(e => e.type == item.buildType && (e.empty || item.buildZoneID == e.id));
            // The item's stored zone is preferred over candidate order and is looked up by id
            // alone.
            var targetZone = FindBuildZoneByID(item.buildZoneID);
            if (targetZone == null && possibleZones.Count > 0) {
                targetZone = possibleZones[0];
            }

            if (possibleZones.Count == 0) {
                ShowZonesFullPopup();
                // Cancel works on businessBuilding, which was assigned just above.
                Cancel();
                return;
            }

            CameraController cameraController = CameraController.Instance;
            cameraController.ZoomCamera(1f);
            cameraController.MoveCameraByTargetPosition(targetZone.pos, cameraController.defaultLerpValue);

            if (possibleZones.Count == 1) {
                item.businessBuilding.SetBuildZone(targetZone);

                // Bought or free items skip the confirmation panel.
                if (item.IsBought() || item.price == 0) {
                    ConfirmBuild();
                }
                else {
                    item.businessBuilding.SetVisible();
                    m_buildPanel.OpenWindow();
                    m_buildPanel.ConfirmSetInteractable(true);
                    m_buildPanel.CancelSetInteractable(true);
                }
            }
            else {
                item.businessBuilding.SetBuildZone(targetZone);

                // In picker mode the building is shown as a transparent preview until the player
                // confirms.
                item.businessBuilding.SetTransperent();
                m_buildPanel.OpenWindow();
                m_buildPanel.ConfirmSetInteractable(true);
                m_buildPanel.CancelSetInteractable(true);
                m_buildPanel.RemoveSetInteractable(true);

                // Remove stays hidden for items that are not yet built. StartMove has already
                // shown it for built ones.
                if (item.state != BusinessItem.State.Built) {
                    m_buildPanel.RemoveSetActive(false);
                }

                buildMode = true;
                // Only empty zones are recolored. The building's current zone was marked non-empty
                // and hidden by SetBuildZone, so it stays hidden.
                foreach (BuildZone z in zones) {
                    if (z.empty) {
                        if (z.type == item.buildType) {
                            z.SetGreen();
                        }
                        else {
                            z.SetDefault();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If the only candidate is the building's own zone there is nowhere to move it, so the
        /// building is removed. Otherwise the panel opens with Confirm hidden and Remove shown, and
        /// StartBuild runs picker mode. Confirm reappears once UIBuildPanel.SelectZone accepts a
        /// zone.
        /// </summary>
        public void StartMove(BusinessItem item)
        {
            _lastBuildZone = item.businessBuilding.buildZone;
            var possibleZones = zones.FindAll(e => e.type == item.buildType && (e.empty || item.buildZoneID == e.id));
            if (possibleZones.Count == 1) {
                if (item.businessBuilding == null) {
                    businessBuilding = (Instantiate(item.businessBuildingPrefab) as GameObject).GetComponent<BusinessBuilding>();
                    item.businessBuilding = businessBuilding;
                    businessBuilding.item = item;
                    businessBuilding.Disable();
                }
                else {
                    businessBuilding = item.businessBuilding;
                }
                Remove();
                return;
            }

            businessBuilding = item.businessBuilding;
            m_buildPanel.OpenWindow();
            m_buildPanel.ConfirmSetActive(false);
            m_buildPanel.RemoveSetActive(true);

            StartBuild(item);
        }

        /// <summary>
        /// Places an item without the panel. Any item recorded on the target zone is removed first.
        /// If the zone id is not found, the building keeps whatever zone it had, and ConfirmBuild
        /// still runs.
        /// </summary>
        public void ForceBuild(BusinessItem item, int zoneId)
        {
            if (item.businessBuilding == null) {
                businessBuilding = (Instantiate(item.businessBuildingPrefab) as GameObject).GetComponent<BusinessBuilding>();
                item.businessBuilding = businessBuilding;
                businessBuilding.item = item;
                businessBuilding.Disable();
            }
            else {
                businessBuilding = item.businessBuilding;
            }

            var targetZone = FindBuildZoneByID(zoneId);

            // Unity's bool conversion of UnityEngine.Object is false for null and for destroyed
            // objects.
            if (targetZone) {
                int idx = items.FindIndex(x => x.buildZoneID == zoneId);

                if (idx >= 0) {
                    items[idx].Remove();
                }

                item.businessBuilding.SetBuildZone(targetZone);
            }
            ConfirmBuild();
        }

        /// <summary>
        /// Looks the item up by name and logs an exception instead of throwing when the name is
        /// unknown.
        /// </summary>
        public void ForceBuild(string itemName, int zoneId)
        {
            var item = GetItemWithName(itemName);
            if (item != null) {
                ForceBuild(item, zoneId);
            }
            else {
                Debug.LogException(new Exception(String.Format("[WARNING] Can't find \"{0}\" BusinessItem", itemName)));
            }
        }

        /// <summary>
        /// Resets the panel to its default layout (Confirm shown, Remove hidden) and clears zone
        /// highlights.
        /// </summary>
        public void Cancel()
        {
            buildMode = false;

            m_buildPanel.CancelSetInteractable(false);
            m_buildPanel.ConfirmSetInteractable(false);
            m_buildPanel.RemoveSetInteractable(false);
            m_buildPanel.ConfirmSetActive(true);
            m_buildPanel.RemoveSetActive(false);
            m_buildPanel.CloseWindow();

            foreach (BuildZone z in zones) {
                z.SetDefault();
            }

            // A built building goes back to the zone recorded by StartMove. An unbuilt preview
            // frees its zone and its object is destroyed.
            if (businessBuilding.item.state == BusinessItem.State.Built) {
                businessBuilding.SetBuildZone(_lastBuildZone);
                businessBuilding.SetVisible();
            }
            else {
                businessBuilding.Disable();

                if (businessBuilding.buildZone != null)
                    businessBuilding.buildZone.empty = true;

                Destroy(businessBuilding.buildingObject.gameObject);
            }
        }

        /// <summary>
        /// Shows the building, builds the item, resets the panel and highlights as Cancel does,
        /// then asks RepairSaveManager to show the upgrade tutorial.
        /// </summary>
        public void ConfirmBuild()
        {
            businessBuilding.SetVisible();
            businessBuilding.item.Build();

            buildMode = false;

            m_buildPanel.CancelSetInteractable(false);
            m_buildPanel.ConfirmSetInteractable(false);
            m_buildPanel.RemoveSetInteractable(false);
            m_buildPanel.ConfirmSetActive(true);
            m_buildPanel.RemoveSetActive(false);

            m_buildPanel.CloseWindow();

            foreach (BuildZone z in zones) {
                z.SetDefault();
            }

            GameController.Instance.RepairSaveManager.ShowBuildingUpgradeFUE();
        }

        /// <summary>
        /// Frees the building's zone, hides the building and removes its item, after the same panel
        /// and highlight reset as Cancel.
        /// </summary>
        public void Remove()
        {
            buildMode = false;

            m_buildPanel.CancelSetInteractable(false);
            m_buildPanel.ConfirmSetInteractable(false);
            m_buildPanel.RemoveSetInteractable(false);
            m_buildPanel.ConfirmSetActive(true);
            m_buildPanel.RemoveSetActive(false);
            m_buildPanel.CloseWindow();

            foreach (BuildZone z in zones) {
                z.SetDefault();
            }

            if (businessBuilding.buildZone != null)
                businessBuilding.buildZone.empty = true;

            businessBuilding.Disable();
            businessBuilding.item.Remove();
        }

        public void TryIncreaseCurrentBusinessItemProgress()
        {
            // The level type and key come from LevelLoadController; the call does nothing when no
            // current item is set.
            Match3Type match3Type = LevelLoadController.Match3Type;
            String levelKey = LevelLoadController.LevelKey;

            if (currentBusinessItem != null) {
                currentBusinessItem.GetCurrentUpgradeItem().upgrade.TryIncreaseProgressByLevelComplete(match3Type, levelKey, null);
            }
        }

        #region Private methods

        /// <summary>
        /// Lazy lookup. Unity's ! operator also treats a destroyed window as missing, so the window
        /// is fetched again in that case.
        /// </summary>
        private UIBuildPanel BuildPanel
        {
            get
            {
                if (!m_buildPanel) {
                    m_buildPanel =
                        MonoSingleton<UIMainController>.Instance.GetWindow<UIBuildPanel>("BuildWindow");
                }
                return m_buildPanel;
            }
        }

        private UIQuestJournalWindow JournalWindow
        {
            get
            {
                if (!m_journalWindow) {
                    m_journalWindow =
                        MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
                }
                return m_journalWindow;
            }
        }

        private UIServicePopup ServicePopup
        {
            get
            {
                if (!m_servicePopup)
                    m_servicePopup =
                        MonoSingleton<UIMainController>.Instance.GetWindow<UIServicePopup>("ServicePopup");
                return m_servicePopup;
            }
        }

        public void ShowZonesFullPopup()
        {
            // The first argument is the callback that opens the quest journal; the title and
            // button text are localized.
            ServicePopup.OpenPopup(
                X => { JournalWindow.OpenWindow(); },
                Language.Get(ZONES_FULL_TITLE, "Business"),
                Language.Get(ZONES_FULL_BUTTON, "Business"),
                null,
                null);
        }

        #endregion
    }
}
