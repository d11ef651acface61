using UnityEngine;

/// <summary>
/// An asset that holds an array of T.
/// </summary>
public class ArraySO<T> : ScriptableObject
{
    public T[] array = new T[0];
}
