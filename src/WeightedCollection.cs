using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serialized list of items picked at random in proportion to their weights.
/// </summary>
[Serializable]
public class WeightedCollection<T> where T : IWeightObject
{
    [SerializeField]
    protected List<T> collection = new List<T>();

    public List<T> Collection
    {
        get { return collection; }
    }

    public T GetRandomWeightedItem()
    {
        int index;
        return GetRandomWeightedItem(out index);
    }

    /// <summary>
    /// index is the position of the picked item. An empty collection gives default(T) and -1.
    /// </summary>
    public T GetRandomWeightedItem(out int index)
    {
        if (collection.Count == 0)
        {
            index = -1;
            return default(T);
        }

        float[] weights = new float[collection.Count];
        for (int i = 0; i < collection.Count; i++)
        {
            weights[i] = collection[i].Weight;
        }
        index = RandFuncs.Sample(weights);
        return collection[index];
    }
}
