/*
 * Adds a create-menu entry for a sprite list asset with no additional members.
 */
using UnityEngine;

namespace Match3Engine.Builder.Resource
{
    [CreateAssetMenu(menuName = "Match3/Builder/ColorBallResource")]
    public class ColorBallResource : SpriteListResource
    {
    }
}
