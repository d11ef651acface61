/*
 * Stacks content items on top of a ground. Each added item's art root goes to the front of the
 * shared art composite and the item is told this composite is its parent. Attack and GetSlot
 * delegate to the first-added item and to the ground parent. Destroy tears down every item, then
 * this object and the ground, and detaches the ground.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    public class ContentComposite : MonoBehaviour, IContentComposite, IContentItem
    {
        [SerializeField]
        private GroundComposite _parent;
        [SerializeField]
        private ArtRootComposite _artRoot;
        
        private List<ContentItem> _contentList;

        private void Awake()
        {
            _contentList = new List<ContentItem>();
        }

        public bool Empty
        {
            get { return _contentList.Count <= 0; }
        }

        public void AddContent(ContentItem content)
        {
            _contentList.Add(content);
            // Inserting at index 0 makes the newest item first in the art list. ArtRootComposite
            // therefore reads the layer from it and, because SetOrderLayer walks backwards, gives
            // it the highest order.
            _artRoot.compositeList.Insert(0, content.ArtRoot);
            content.SetParent(this);
        }

        public void RemoveContent(ContentItem content)
        {
            _contentList.Remove(content);
            _artRoot.compositeList.Remove(content.ArtRoot);
            content.SetParent(null);
        }
        
        public bool Attack()
        {
            // Uses the earliest-added item, because _contentList appends. It throws
            // ArgumentOutOfRangeException when Empty.
            return _contentList[0].Attack();
        }

        public IContentComposite GetParent()
        {
            return _parent;
        }

        public void SetParent(ContentComposite composite)
        {
        }

        public Slot GetSlot()
        {
            return _parent.GetSlot();
        }

        public void Destroy()
        {
            var curslot = GetSlot();

            // Walking backwards keeps RemoveAt from shifting items that have not been visited yet.
            for (var i = _contentList.Count - 1; 0 <= i; i--)
            { 
                _contentList[i].Destroy();
                _contentList.RemoveAt(i);    
            }
            
            // Unity defers Object.Destroy until the end of the frame, so _parent can still run
            // ParentRemove on the next lines.
            Destroy(gameObject);
            Destroy(_parent.gameObject);
            _parent.ParentRemove();
            _parent = null;
            _contentList = null;
        }
    }
}
