/*
 * AssetDataBase over sprites, as an asset type the editor's Create menu can make.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/DataBase/Sprite")]
public class SpriteDataBase : AssetDataBase<Sprite>
{
}
