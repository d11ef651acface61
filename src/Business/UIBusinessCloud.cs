/*
 * A clickable map cloud bound to one BusinessItem. Init links it to the item, to the building it
 * floats over and to the game window's icon for the item's currency. The cloud lives while the
 * item's activeCloud flag stays true, and the next UpdateCloud destroys it once the flag is
 * cleared. Action runs the item's cloud action and, for items without a store icon, flies a copy
 * of the cloud icon to the currency counter.
 */
using DG.Tweening;
using CyleTra;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Business
{
    public class UIBusinessCloud : UICloud, ILocalize
    {
        public TextMeshProUGUI info;
        public Image Icon;
        public BusinessItem item;

        UIGameWindow gameUI;
        Transform currencyParent;
        RectTransform _cachedCurrencyParent;

        /// <summary>
        /// Three-point path reused by every Action: it starts at the cloud icon, passes a computed
        /// middle point and ends at the currency icon.
        /// </summary>
        Vector3[] _cashedPath = new Vector3[3];

        public void Init(BusinessItem item, Vector3 offset)
        {
            this.item = item;
            this.gameUI = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            this.currencyParent = gameUI.currencyController.GetCurrencyItem(item.currencyType).GetIconTransform();
            _cachedCurrencyParent = currencyParent.GetComponent<RectTransform>();

            // Setting activeCloud here is what stops UIBusinessCloudManager from spawning a second
            // cloud for the same item.
            this.item.activeCloud = true;
            this.info.text = this.item.GetCloudInfo();

            this.SetTarget((this.item.businessBuilding.buildingObject).transform, offset);
        }

        public override void UpdateCloud()
        {
            if (!this.item.activeCloud)
                Destroy(this.gameObject);
        }

        public override void Action()
        {
            MonoSingleton<GameController>.Instance.UINotificationController.RemoveNotifier(UINotificationNames.Names.BusinessNode,this.item.name);

            this.item.CloudAction();

            if (this.item.storeIcon == null)
            {
                var cloneIcon = this.InstantiateClone(Icon, Sibling.SetAsLastSibling);
                // The Transform.parent setter keeps world position, so the clone stays where the
                // icon was while moving under the currency icon's parent.
                cloneIcon.transform.parent = currencyParent.parent;
                
                _cashedPath[0] = Icon.transform.position;
                _cashedPath[2] = currencyParent.position;
                // Middle point: x and y are each the sum of the two endpoints' values, scaled by
                // Mathf.Sin(45) and halved; z comes from the currency icon.
                _cashedPath[1] = new Vector3((_cashedPath[0].x + _cashedPath[2].x) * Mathf.Sin(45) / 2, (_cashedPath[0].y + _cashedPath[2].y) * Mathf.Sin(45) / 2, currencyParent.position.z);

                // One-second Catmull-Rom flight through the three points; the clone is destroyed
                // when the path finishes.
                var delayedDeath = cloneIcon.transform.DOPath(_cashedPath, 1f, PathType.CatmullRom).OnComplete(
                () =>
                {
                    DestroyImmediate(cloneIcon.gameObject);
                });
                
                
                var setSize = cloneIcon.rectTransform.DOSizeDelta(_cachedCurrencyParent.sizeDelta, 1);
                var seq = DOTween.Sequence();

                // Append followed by Join makes the size tween run alongside the path rather than
                // after it, resizing the clone to the currency icon's size.
                seq.Append(delayedDeath);
                seq.Join(setSize);

                seq.Play();
            }
        }

        /// <summary>
        /// Called on language change; item is null until Init, so the guard skips clouds that are
        /// not set up yet.
        /// </summary>
        public void OnLanguageSwitch()
        {
            if (this.item != null)
                this.info.text = this.item.GetCloudInfo();
        }
    }
}
