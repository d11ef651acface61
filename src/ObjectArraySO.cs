/*
 * Unity object array asset with typed reads: one element comes back as null on a type mismatch,
 * while the whole-array Cast throws.
 */
using UnityEngine;
using System.Linq;

[CreateAssetMenu(menuName = "Scriptable Objects/ArraySO/Object", order = 100)]
public class ObjectArraySO : ArraySO<Object>
{
	public T GetByIndex<T>(int index) where T : Object {
		return array[index] as T;
	}

	public T[] GetArray<T>() where T : Object {
		return array.Cast<T>().ToArray();
	}
}
