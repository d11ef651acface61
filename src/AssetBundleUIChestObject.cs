using System;

/// <summary>
/// A chest prefab in a bundle; GetSource gives its UIChest component.
/// </summary>
[Serializable]
public class AssetBundleUIChestObject : AssetBundleObject<UIChest>
{
}
