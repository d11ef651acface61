/*
 * Applies presets from PresetSettings to a list of UI preset components. Each data entry of a
 * preset is matched by id against every UIPreset, which is then initialised with that data and
 * told to set itself. A preset can be chosen by index, at random or from the context menu. Presets
 * can be cleared all at once, or one component at a time, waiting for each to report ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Presets
{
    public class UIPresetManager : MonoBehaviour 
    {
        public PresetSettings presets;
        public List<UIPreset> uiPresets = new List<UIPreset>();

        /// <summary>
        /// TrueForAll returns true for an empty list, so a manager with no UI presets counts as
        /// ready.
        /// </summary>
        public bool IsReady => uiPresets.TrueForAll(x => x.IsReady);

        public void SetPreset(Preset preset) 
        {
            if (preset == null)
                return;

            for(int i = 0; i < preset.data.Count; i++)
            {
                var data = preset.data[i];
                for(int j = 0; j < uiPresets.Count; j++)
                {
                    var uiPreset = uiPresets[j];
                    if (data.id == uiPreset.id)
                    {
                        uiPreset.Init(data);
                        uiPreset.Set();
                    }
                }
            }
        }

        public void SetRandomPreset() 
        {
            var preset = presets.presets[Random.Range(0, presets.presets.Count)];
            SetPreset(preset);
        }

        [ContextMenu("Load presets")]
        public void SetPreset() 
        {
            SetPreset(0);
        }

        public void SetPreset(int index)
        {
            // An index past the last preset does nothing; for example, with three presets, index 3
            // returns at once.
            if (presets.presets.Count - 1 < index)
                return;

            var preset = presets.presets[index];
            SetPreset(preset);
            
        }

        public int GetPresetSize() 
        {
            if (presets == null)
                return 0;

            return presets.presets.Count;
        }

        [ContextMenu("Clear")]
        public void ClearPreset() 
        {
            for(int i = 0; i < uiPresets.Count; i++)
            {
                var uiPreset = uiPresets[i];
                uiPreset.Clear();
            }
        }

        public IEnumerator ClearStepByStepCoroutine() 
        {
            for(int i = 0;i < uiPresets.Count; i++)
            {
                var uiPreset = uiPresets[i];
                uiPreset.Clear();
                yield return new WaitUntil(() => uiPreset.IsReady);
            }
        }
    }
}
