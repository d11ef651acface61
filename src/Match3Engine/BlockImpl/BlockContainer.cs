/*
 * Holds one chip inside a block. While the chip is held, its art root joins the block's art
 * composite, so layer and order changes on the block reach the chip. Its scale and defScale are
 * also replaced by _contentScale. On extract the art link is removed and the saved scale values
 * are put back. Only one pair of saved values is kept, which matches the container's one-chip
 * limit.
 */
using Match3Engine.Core;
using UnityEngine;

namespace Match3Engine.BlockImpl
{
    public class BlockContainer : Container<Chip>
    {
        [SerializeField]
        private ArtRootComposite _artRoot;
        [SerializeField]
        private Vector3 _contentScale;

        private Vector3 _cacheContentScale;
        private Vector3 _cacheContentDefScale;
        
        protected override void OnInsertHandler(Chip content)
        {
            base.OnInsertHandler(content);
            content.OnUnfocused();
            
            _artRoot.compositeList.Add(content.artRootComponent);
            // Both values are saved before they are overwritten below, so OnExtractHandler can
            // restore them.
            _cacheContentScale = content.transform.localScale;
            _cacheContentDefScale = content.defScale;
            
            content.defScale = _contentScale;
            content.transform.localScale = _contentScale;
        }

        protected override void OnExtractHandler(Chip content)
        {
            base.OnExtractHandler(content);
            
            _artRoot.compositeList.Remove(content.artRootComponent);
            content.transform.localScale = _cacheContentScale;
            content.defScale = _cacheContentDefScale;
            
            content.OnFocused();
        }
    }
}
