/*
 * A serializable reference to a GameObject in an asset bundle; GetSource loads it on first call
 * and keeps it.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleGameObject : AssetBundleObject<GameObject>
{
}
