using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The flag shown for each language in the language menu.
/// </summary>
[CreateAssetMenu(menuName = "Settings/LanguageIconSettings")]
public class LanguageIconSettings : ScriptableObject
{
    [Serializable]
    public class LanguageIcon
    {
        public LanguageCode code;
        public Sprite icon;
    }

    public List<LanguageIcon> icons = new List<LanguageIcon>();
}
