/*
 * A serializable reference to a Sprite in an asset bundle, loaded by GetSource through
 * AssetBundlesLoader.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleSprite : AssetBundleObject<Sprite>
{
}
