using Match3Engine.Core;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A diamond buried in the ground. Each hit takes one of its hit points; when they are gone it
    /// is dug out and counts for the diamond goal.
    /// </summary>
    public class ContentItem : MonoBehaviour, IContentItem
    {
        [SerializeField]
        private ArtRootComponent _artRoot;
        [SerializeField]
        private int _hp = 1;

        private ContentComposite _parent;
        private GroundComposite _ground;

        public ArtRootComponent ArtRoot
        {
            get { return _artRoot; }
        }

        public bool Dug
        {
            get { return _hp <= 0; }
        }

        /// <summary>
        /// Buries the item in a ground cell that holds it without a content composite.
        /// </summary>
        public void SetGround(GroundComposite ground)
        {
            _ground = ground;
        }

        public bool Attack()
        {
            if (Dug)
            {
                return false;
            }
            if (0 < --_hp)
            {
                return true;
            }

            AudioAssistant.Shot("DiamondFound");
            SessionAssistant.logic.Collect(new CollectItemData
            {
                id = (int)FieldAssistant.ElementsIds.DIAMOND,
                item = transform,
                bornPos = transform.position,
                prefabName = "DiamondCollectEffect",
                upScale = 1f
            });
            if (_parent)
            {
                _parent.RemoveContent(this);
            }
            Destroy();
            return true;
        }

        public IContentComposite GetParent()
        {
            if (_parent)
            {
                return _parent;
            }
            return _ground;
        }

        public void SetParent(ContentComposite composite)
        {
            _parent = composite;
        }

        public Slot GetSlot()
        {
            IContentComposite parent = GetParent();
            return parent != null ? parent.GetSlot() : null;
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
