using System;
using UnityEngine;

namespace Products
{
    /// <summary>
    /// Product drawn at random among the others of its pack in proportion to its weight.
    /// </summary>
    [Serializable]
    public class WeightedProduct : Product, IWeightObject
    {
        [SerializeField] protected float m_Weight = 1f;

        public float Weight
        {
            get { return m_Weight; }
        }
    }
}
