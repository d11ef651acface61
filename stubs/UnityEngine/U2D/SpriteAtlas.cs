// Stand-in for Unity's UnityEngine.U2D.SpriteAtlas: an asset of packed sprites (src imports the namespace; no member is called).
namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
	}
}
