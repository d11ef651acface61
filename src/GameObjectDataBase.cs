/*
 * AssetDataBase of GameObjects, creatable as an asset under Scriptable Objects/DataBase.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/DataBase/GameObject")]
public class GameObjectDataBase : AssetDataBase<GameObject>
{
}
