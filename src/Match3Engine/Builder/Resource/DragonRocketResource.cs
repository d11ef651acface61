/*
 * Adds a create-menu entry for a sprite list asset without further members.
 */
using UnityEngine;
using Match3Engine.Builder.Resource;

namespace Match3Engine.Builder.Resource
{
    [CreateAssetMenu(menuName = "Match3/Builder/DragonRocketResource")]
    public class DragonRocketResource : SpriteListResource
    {
    }
}
