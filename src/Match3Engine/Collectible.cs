/*
 * Abstract chip behaviour carrying a collection id, cId, which subclasses fill in.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Match3Engine
{
    public abstract class Collectible : ChipBehaviour
    {
        public int cId;
        
    }
}
