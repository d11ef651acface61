/*
 * Loads the hint list once, at init, from the settings asset and keeps it in the asset's order.
 * That order is the priority: ShowTooltip shows the first ready hint, and GetTooltip returns the
 * first hint of a type.
 */
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Tooltips
{
    /// <summary>
    /// The game's one-time hints, in the order of their settings.
    /// </summary>
    public class TooltipsController : MonoSingleton<TooltipsController>
    {
        public const string SETTINGS_NAME = "TooltipsSettings";

        private List<Tooltip> _tooltips = new List<Tooltip>();

        protected override void Init()
        {
            base.Init();
            TooltipsSettings settings = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<TooltipsSettings>("settings", null, SETTINGS_NAME, "asset");
            // If the asset is missing, the error is logged and the list stays empty, so no hint is
            // ever found or shown.
            if (settings == null)
            {
                Debug.LogError(SETTINGS_NAME + " not found");
                return;
            }
            _tooltips = new List<Tooltip>(settings.tooltips);
        }

        public T GetTooltip<T>() where T : Tooltip
        {
            for (int i = 0; i < _tooltips.Count; i++)
            {
                // The as T cast also matches subclasses, so asking for the Tooltip type returns
                // the first entry.
                T tooltip = _tooltips[i] as T;
                if (tooltip != null)
                    return tooltip;
            }
            return null;
        }

        /// <summary>
        /// Shows the first tooltip that is ready, if any; at most one per call.
        /// </summary>
        public void ShowTooltip()
        {
            // No hint opens while the ActionManager is running.
            if (MonoSingleton<ActionManager>.Instance.IsRunning)
                return;

            for (int i = 0; i < _tooltips.Count; i++)
            {
                if (_tooltips[i].IsReady())
                {
                    _tooltips[i].Show();
                    // The search stops here, so only one hint opens per call.
                    return;
                }
            }
        }
    }
}
