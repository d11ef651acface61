/*
 * A placement slot for one building type that shows a colored mesh overlay. It adds itself to
 * BuildManager.zones on Start or OnEnable and removes itself on OnDisable, with m_inList guarding
 * against duplicate entries. The empty flag is runtime-only and is changed by BusinessBuilding and
 * BuildManager.
 */
using System;
using UnityEngine;


namespace Business
{
    [SelectionBase]
    public class BuildZone : MonoBehaviour
    {
        public int id;
        public BusinessItem.BuildType type;
        public GeneratedMesh mesh;
        public Vector3 pos;
        /// <summary>
        /// True while this zone is in BuildManager.zones.
        /// </summary>
        private bool m_inList = false;

        /// <summary>
        /// Not serialized, so each load starts with every zone empty until buildings are placed
        /// again.
        /// </summary>
        [NonSerialized]
        public bool empty = true;

        private Color32 whiteMesh = new Color32(90, 90, 90, 90);
        private Color32 greenMesh = new Color32(0, 90, 0, 100);
        private Color32 redMesh = new Color32(100, 0, 0, 120);


        void Start()
        {
            // Cached once at Start, so later movement of the transform does not change where
            // cameras and buildings are sent.
            pos = transform.position;

            SetDefault();

            if (!m_inList) {
                GameController.Instance.BuildManager.zones.Add(this);
                m_inList = true;
            }
        }

        [ContextMenu("SetGreen")]
        public void SetGreen()
        {
            mesh.gameObject.SetActive(true);
            mesh.color = greenMesh;
        }

        [ContextMenu("SetRed")]
        public void SetRed()
        {
            mesh.gameObject.SetActive(true);
            mesh.color = redMesh;
        }

        [ContextMenu("SetDefault")]
        public void SetDefault()
        {
            mesh.color = whiteMesh;
            mesh.gameObject.SetActive(false);
        }

        [ContextMenu("SetWhite")]
        public void SetWhite()
        {
            mesh.gameObject.SetActive(true);
            mesh.color = whiteMesh;
        }

        private void OnEnable()
        {
            if (!m_inList && GameController.Instance.BuildManager != null) {
                GameController.Instance.BuildManager.zones.Add(this);
                m_inList = true;
            }
        }

        private void OnDisable()
        {
            // HasInstance is checked first, so unregistering is skipped when there is no
            // GameController instance.
            if (m_inList && GameController.HasInstance && GameController.Instance.BuildManager != null) {
                GameController.Instance.BuildManager.zones.Remove(this);
                m_inList = false;
            }
        }
    }
}
