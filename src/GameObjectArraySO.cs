/*
 * ArraySO of GameObjects, creatable as an asset under Scriptable Objects/ArraySO.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/ArraySO/GameObject", order = 100)]
public class GameObjectArraySO : ArraySO<GameObject>
{
}
