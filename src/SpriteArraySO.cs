/*
 * ArraySO over sprites, as an asset type the editor's Create menu can make.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/ArraySO/Sprite", order = 100)]
public class SpriteArraySO : ArraySO<Sprite>
{
}
