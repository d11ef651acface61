using System;
using System.Collections.Generic;
using UnityEngine;

namespace CharacterSystem
{
    /// <summary>
    /// A character's outfits: each skin is an object under the character, and only the current one
    /// is active.
    /// </summary>
    public class CharacterSkinManager : MonoBehaviour
    {
        [Serializable]
        public class CharacterSkin
        {
            public string name;
            public GameObject root;
        }

        public List<CharacterSkin> skins = new List<CharacterSkin>();

        [SerializeField]
        private string currentSkin;

        private void Awake()
        {
            if (string.IsNullOrEmpty(currentSkin) && skins.Count > 0)
                currentSkin = skins[0].name;
            ApplySkin();
        }

        /// <summary>
        /// The applied skin; the first one when none was chosen, null for a character without
        /// skins.
        /// </summary>
        public CharacterSkin GetCurrentSkin()
        {
            CharacterSkin skin = skins.Find(x => x.name == currentSkin);
            if (skin == null && skins.Count > 0)
                skin = skins[0];
            return skin;
        }

        /// <summary>
        /// Unknown names are ignored, so the current skin stays.
        /// </summary>
        public void SetSkin(string skinName)
        {
            if (!skins.Exists(x => x.name == skinName))
            {
                Debug.LogWarningFormat("Character {0} has no skin {1}", name, skinName);
                return;
            }
            currentSkin = skinName;
            ApplySkin();
        }

        private void ApplySkin()
        {
            for (int i = 0; i < skins.Count; i++)
            {
                if (skins[i].root != null)
                    skins[i].root.SetActive(skins[i].name == currentSkin);
            }
        }
    }
}
