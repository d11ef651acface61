/*
 * Tints a building's sprites to match its state and toggles an optional ready marker. ChangeState
 * is virtual, so the animated subclass can run the tint first and then start its clip.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Animations;

namespace Business {
    public class BusinessBuildingSkin : MonoBehaviour
    {
        #region Serialize properties
        [SerializeField] public SpriteRenderer[] sprites;
        [SerializeField] public GameObject readyState;
        #endregion
        
        #region Public
        /// <summary>
        /// Only Transperent (alpha 0.5) and Visible (alpha 1) change the tint; any other state
        /// leaves the sprite colors as they are.
        /// </summary>
        public virtual void ChangeState(BusinessBuilding.State state)
        {
            switch (state)
            {
                case BusinessBuilding.State.Transperent:
                    SetColor(new Color(1,1,1,0.5f));
                    break;
                case BusinessBuilding.State.Visible:
                    SetColor(new Color(1,1,1,1));
                    break;
            }
        }

        private void SetColor(Color color) {
            foreach (var sprite in sprites) {
                sprite.color = color;
            } 
        }

        public void SetReady(bool value)
        {
            // Unity's bool conversion skips a readyState that is unassigned or destroyed.
            if (readyState)
                readyState.SetActive(value);
        }
        #endregion
    }
}
