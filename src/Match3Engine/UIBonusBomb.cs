using UnityEngine;
using UnityEngine.UI;

namespace Match3Engine
{
    /// <summary>
    /// The icon of a booster bought for the next level, shown on the booster panel.
    /// </summary>
    public class UIBonusBomb : MonoBehaviour
    {
        [SerializeField]
        private Image _icon;

        private BoosterType _boosterType;

        public BoosterType BoosterType
        {
            get { return _boosterType; }
            set
            {
                _boosterType = value;
                _icon.sprite = Resources.Load<Sprite>("Match3/Boosters/" + value);
            }
        }
    }
}
