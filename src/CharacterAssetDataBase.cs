using UnityEngine;

/// <summary>
/// Character prefabs by prefab name.
/// </summary>
[CreateAssetMenu(menuName = "Scriptable Objects/DataBase/Character")]
public class CharacterAssetDataBase : AssetDataBase<GameObject>
{
}
