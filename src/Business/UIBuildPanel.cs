/*
 * The build window, with Confirm, Cancel and Remove buttons plus previous/next zone buttons.
 * Button handlers restore the HUD and forward to BuildManager. While buildMode is set, clicks are
 * raycast to zones, and SelectZone accepts only empty zones of the item's type, moving the preview
 * there. OpenWindow takes BuildManager from GameController, hides the bottom HUD, focuses the
 * camera and builds the zone cycle list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace Business
{
    public class UIBuildPanel : UIBaseWindow
    {
        public Transform buildPanelRoot;

        public Button confirmBtn;
        public Button cancelBtn;
        public Button removeBtn;

        //MoveButtons
        public GameObject moveButtons;
        private BuildManager buildManager;
        /// <summary>
        /// Zones the move buttons step through, sorted by id.
        /// </summary>
        private List<BuildZone> m_zonesOfType = new List<BuildZone>();
        /// <summary>
        /// Position in m_zonesOfType of the zone currently selected.
        /// </summary>
        private int currentIndex = 0;

        private void Update()
        {
            // buildManager is assigned in OpenWindow, so Update relies on the window having been
            // opened first.
            if (buildManager.buildMode) {
                if (Input.GetMouseButtonDown(0)) {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;

                    if (Physics.Raycast(ray, out hit)) {
                        // GetComponentInParent also counts hits on child colliders. A hit on
                        // something that is not a zone yields null, which SelectZone ignores.
                        BuildZone zone = hit.collider.GetComponentInParent<BuildZone>();

                        SelectZone(zone);
                    }
                }
            }
        }

        //CONFIRM---------------------
        public void Confirm()
        {
            ShowHUD();
            buildManager.ConfirmBuild();
        }

        //CANCEL---------------------
        public void Cancel()
        {
            ShowHUD();
            buildManager.Cancel();
            // Unlike Confirm and Remove, Cancel reopens the quest journal.
            MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal").OpenWindow();
        }

        //REMOVE---------------------
        public void Remove()
        {
            ShowHUD();
            buildManager.Remove();
        }

        public void ShowHUD()
        {
            if (MonoSingleton<UIMainController>.Instance.HasWindow("GameUI")) {
                UIGameWindow gameuiWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
                if (gameuiWindow != null) {
                    gameuiWindow.ShowHUD();
                }
            }
        }

        public void ConfirmSetInteractable(bool i)
        {
            confirmBtn.interactable = i;
        }

        public void ConfirmSetActive(bool i)
        {
            confirmBtn.gameObject.SetActive(i);
        }

        public void CancelSetInteractable(bool i)
        {
            cancelBtn.interactable = i;
        }

        public void CancelSetActive(bool i)
        {
            cancelBtn.gameObject.SetActive(i);
        }

        public void RemoveSetInteractable(bool i)
        {
            removeBtn.interactable = i;
        }

        public void RemoveSetActive(bool i)
        {
            removeBtn.gameObject.SetActive(i);
        }

        #region Move buttons logic

        //MOVE
        public void NextZone()
        {
            // Wraps around; with 3 zones, index 2 steps to 0.
            currentIndex++;
            if (currentIndex >= m_zonesOfType.Count)
                currentIndex = 0;

            SelectZone(m_zonesOfType[currentIndex], true);
        }

        public void PreviousZone()
        {
            currentIndex--;
            // Wraps backwards; with 3 zones, index 0 steps to 2.
            if (currentIndex < 0)
                currentIndex = m_zonesOfType.Count - 1;

            SelectZone(m_zonesOfType[currentIndex], true);
        }

        private void SelectZone(BuildZone zone, bool moveCamera = false)
        {
            // Occupied zones are rejected, including the building's current one, because
            // SetBuildZone marks it non-empty.
            if (zone != null && zone.empty && zone.type == buildManager.businessBuilding.item.buildType) {
                ConfirmSetInteractable(true);
                CancelSetInteractable(true);
                ConfirmSetActive(true);
                buildManager.businessBuilding.SetTransperent();
                buildManager.businessBuilding.SetBuildZone(zone);
                if (moveCamera) {
                    // The camera targets the entry at currentIndex, which is the selected zone
                    // when called from NextZone or PreviousZone. Clicks pass false.
                    CameraController.Instance.MoveCameraByTargetPosition(m_zonesOfType[currentIndex].pos, CameraController.Instance.defaultLerpValue);
                }
            }
        }

        private void MoveButtonsInit()
        {
            m_zonesOfType.Clear();
            // Uses the same candidate rule as BuildManager.StartBuild, then adds the building's
            // current zone.
            m_zonesOfType = buildManager.zones.FindAll(x => x.type == buildManager.businessBuilding.item.buildType && (x.empty || buildManager.businessBuilding.item.buildZoneID == x.id));
            if(buildManager.businessBuilding.buildZone)
                m_zonesOfType.Add(buildManager.businessBuilding.buildZone);

            if (m_zonesOfType.Count > 1) {
                m_zonesOfType = m_zonesOfType.OrderBy(x => x.id).ToList<BuildZone>();

                int currentId = buildManager.businessBuilding.item.buildZoneID;
                // The index of the item's current zone, or -1 if it is not in the list, in which
                // case NextZone starts at 0.
                currentIndex = m_zonesOfType.FindIndex(x => x.id == currentId);
                // Move buttons appear only when there is more than one zone to cycle through.
                moveButtons.SetActive(true);
            }
            else {
                moveButtons.SetActive(false);
            }
        }

        #endregion


        public override void OpenWindow()
        {
            // When IsWindowCompletelyClosed() returns false the call does nothing, so the setup
            // below is skipped.
            if (IsWindowCompletelyClosed()) {
                buildManager = GameController.Instance.BuildManager;

                base.OpenWindow();

                MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").HideBottomElements();

                if (buildManager.businessBuilding.buildZone) {
                    CameraController.Instance.MoveCameraByTargetPosition(buildManager.businessBuilding.buildZone.pos, CameraController.Instance.defaultLerpValue);
                }
                MoveButtonsInit();
            }
        }

        public override void CloseWindow()
        {
            base.CloseWindow();
        }

        /// <summary>
        /// Escape acts like the Cancel button, including reopening the journal.
        /// </summary>
        public override void TryCloseWindowByEscapeButton()
        {
            Cancel();
        }
    }
}
