// Stand-in for Unity's EventSystem: the owner that pointer events name (no input module runs here; a click is sent to a handler directly).
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
	}
}
