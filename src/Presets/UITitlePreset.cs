/*
 * Set loads any text asset references that need loading, then clones the decor template under root
 * once for each decor entry of the assigned TitlePresetData, copying sprite and rect data onto
 * each clone. Clear destroys those clones and drops the data, so Init must run again before the
 * next Set.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Presets 
{
    public class UITitlePreset : UIPreset 
    {
        public TitlePresetData data;
        public UISpriteAssetReference decorItemReferenceTemplate;
        public List<UITextMeshAssetRef> textAssetReferences = new List<UITextMeshAssetRef>();
        public List<UISpriteAssetReference> decorItems = new List<UISpriteAssetReference>();

        public override void Init(PresetData data)
        {
            // The cast throws if the given preset data is not a TitlePresetData.
            this.data = (TitlePresetData)data;
        }

        public override void Set()
        {
            for(int i = 0; i < textAssetReferences.Count; i++)
            {
                if(textAssetReferences[i].NeedLoad())
                    textAssetReferences[i].LoadObject();
            }

            for(int i = 0; i < data.DecorItems.Count; i++)
            {
                var decorData = data.DecorItems[i];
                var decorItem = this.InstantiateClone(decorItemReferenceTemplate, root, Sibling.SetAsLastSibling, true);
                SpriteObjectData.CopySpriteReferenceFromData(decorItem, decorData);
                RectTransformData.CopyRectTranformFromData((RectTransform)decorItem.transform, decorData.position);

                if(decorItem.NeedLoad())
                    decorItem.LoadObject();

                // Clones are tracked here so Clear can destroy them; calling Set again without
                // Clear adds a second set.
                decorItems.Add(decorItem);
            }
        }

        public override void Clear()
        {
            for(int i = 0; i < decorItems.Count; i++)
            {
                var decorItem = decorItems[i];
                DestroyImmediate(decorItem.gameObject);
            }
            decorItems.Clear();

            data = null;
        }

    }
}
