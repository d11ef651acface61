/*
 * Shows bought boosters as cloned icons in a layout and removes them with a shrink animation. The
 * list holds the live icons, so Add and Remove keep it matched to what is shown.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine
{
    public class UIBoughtBoosterPanel : MonoBehaviour
    {
        [SerializeField]
        UIBonusBomb templateBonusBomb = null;
        [SerializeField]
        Transform layout = null;
        
        List<UIBonusBomb> boosters = new List<UIBonusBomb>();
        
        public bool IsReady
        {
            get
            {
                if (!MonoSingleton<GameController>.HasInstance)
                    return false;
                if (LevelLoadController.currLevelBalance == null)
                    return false;
                // This is true only when a booster is selected and boosterStep is nonzero; it is
                // false when the GameController or the level balance is missing.
                var block = MonoSingleton<GameController>.Instance.IsAnyBoosterSelected() &&
                            LevelLoadController.currLevelBalance.boosterStep != 0;
                return block;
            }
        }
        
        public void Add(BoosterType type)
        {
            var newBonusBomb = this.InstantiateClone(templateBonusBomb, layout, Sibling.SetAsLastSibling);
            newBonusBomb.BoosterType = type;
            boosters.Add(newBonusBomb);
        }

        public void Remove(BoosterType type)
        {
            // Only the first icon of the type is removed. It leaves the list at once, so a second
            // Remove picks the next one while the first is still shrinking.
            var current = boosters.Find(x => x.BoosterType == type);
            if (!current) return;
            boosters.Remove(current);
            OnBoosterRemoved(current);
        }

        private void OnBoosterRemoved(UIBonusBomb booster)
        {
            booster.transform.DOScale(0.1f, 0.25f).OnComplete(() => Destroy(booster.gameObject));
        }
    }
}
