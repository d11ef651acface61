using System;
using UnityEngine;

namespace Match3Engine.Core
{
    /// <summary>
    /// The art of a board piece: the sprites under this object, drawn together on one sorting
    /// layer and order.
    /// </summary>
    public class ArtRootComponent : MonoBehaviour
    {
        private string _layer = "Default";
        private int _orderLayer;

        public virtual String GetLayer()
        {
            return _layer;
        }

        public virtual int GetOrderLayer()
        {
            return _orderLayer;
        }

        public virtual void SetLayer(String layer)
        {
            _layer = layer;
            foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
            {
                spriteRenderer.sortingLayerName = layer;
            }
        }

        public virtual void SetOrderLayer(int layer)
        {
            _orderLayer = layer;
            foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
            {
                spriteRenderer.sortingOrder = layer;
            }
        }
    }
}
