/*
 * Shows a BusinessItem's building by enabling the one skin that matches the item's level, in a
 * disabled, transparent or visible state. SetBuildZone moves the building onto a zone, updates
 * zone occupancy and writes the zone id back to the item.
 */
using UnityEngine;


namespace Business
{
    public class BusinessBuilding : MonoBehaviour
    {
        public BuildZone buildZone;
        public BusinessItem item;
        public State state;
        public BusinessBuildingSkin[] buildingSkins;

        public Transform buildingObject;

        public Vector3 incomeBtnOffset;


        public enum State
        {
            Disable,
            Transperent,
            Visible
        }


        void Start()
        {
            // SetBuildZone moves this transform, and BuildManager.Cancel destroys its game object.
            buildingObject = transform;
        }

        public void Disable()
        {
            state = State.Disable;
            foreach (BusinessBuildingSkin o in buildingSkins) {
                o.gameObject.SetActive(false);
            }
        }

        

        public void SetTransperent()
        {
            state = State.Transperent;
            UpdateSkin();
        }

        public void SetVisible()
        {
            state = State.Visible;
            UpdateSkin();
        }

        /// <summary>
        /// Turns every skin off, then turns one on with the item's ready flag and the current
        /// state.
        /// </summary>
        public void UpdateSkin()
        {
            foreach (BusinessBuildingSkin o in buildingSkins) {
                o.gameObject.SetActive(false);
                o.SetReady(false);
            }
            // Levels past the last skin use the final skin. For example, with 3 skins, level 5
            // uses index 2 and level 1 uses index 1.
            if (item.level >= buildingSkins.Length) {
                buildingSkins[buildingSkins.Length - 1].gameObject.SetActive(true);
                buildingSkins[buildingSkins.Length - 1].SetReady(item.Ready());
                buildingSkins[buildingSkins.Length - 1].GetComponent<BusinessBuildingSkin>().ChangeState(state);

            } else {
                buildingSkins[item.level].gameObject.SetActive(true);
                buildingSkins[item.level].SetReady(item.Ready());
                buildingSkins[item.level].GetComponent<BusinessBuildingSkin>().ChangeState(state);
            }
        }

        public void SetBuildZone(BuildZone bz)
        {
            // Frees the previous zone. In picker mode it turns that zone green so it can be chosen
            // again.
            if (buildZone != null) {
                buildZone.empty = true;
                if (GameController.Instance.BuildManager.buildMode) {
                    buildZone.SetGreen();
                }
                buildZone = null;
            }
            buildZone = bz;
            // Hides the new zone's overlay, marks it taken and syncs the item's buildZoneID so
            // that later lookups by id find it.
            buildZone.SetDefault();
            buildZone.empty = false;
            buildingObject.position = bz.transform.position;
            item.buildZoneID = bz.id;
        }
    }
}
