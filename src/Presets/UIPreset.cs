using UnityEngine;

namespace Presets
{
    /// <summary>
    /// A part of a window that a preset restyles: UIPresetManager hands it the preset data with
    /// the same id, then calls Set; Clear undoes it.
    /// </summary>
    public abstract class UIPreset : MonoBehaviour
    {
        public string id;

        /// <summary>
        /// Where the preset places the objects it creates.
        /// </summary>
        public RectTransform root;

        /// <summary>
        /// True once every asset reference under the preset shows its asset.
        /// </summary>
        public bool IsReady
        {
            get
            {
                foreach (UISpriteAssetReference reference in GetComponentsInChildren<UISpriteAssetReference>(true))
                {
                    if (reference.NeedLoad())
                    {
                        return false;
                    }
                }
                foreach (UITextMeshAssetRef reference in GetComponentsInChildren<UITextMeshAssetRef>(true))
                {
                    if (reference.NeedLoad())
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public abstract void Init(PresetData data);

        public abstract void Set();

        public abstract void Clear();
    }
}
