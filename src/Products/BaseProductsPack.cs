/*
 * Base asset for a product pack, holding a key, a source id and a source type id; code in the same
 * assembly can rewrite the last two through the internal setters. Its product list, use and
 * tracking are empty defaults for subclasses to override.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Products
{
    public class BaseProductsPack : ScriptableObject
    {
        [SerializeField] protected string m_Key;
        [SerializeField] protected string m_SourceId;
        [SerializeField] protected int m_SourceTypeId;

        public virtual string Key
        {
            get
            {
                return m_Key;
            }
        }

        public virtual string SourceId
        {
            get { return m_SourceId; }
            internal set { m_SourceId = value; }
        }

        public virtual int SourceTypeId
        {
            get { return m_SourceTypeId; }
            internal set { m_SourceTypeId = value; }
        }

        public virtual List<BaseProduct> GetBaseProducts()
        {
            // The base pack has no products, so callers must handle a null list.
            return null;
        }

        public virtual void Use()
        {

        }

        public virtual void Track(int productActionId)
        {

        }

        public virtual void Track(int productActionId, string adsPlacement)
        {

        }
    }
}
