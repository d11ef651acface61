// Stand-in for Unity's BaseEventData and PointerEventData: the data a pointer event carries to its handlers.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		/// <summary>Screen position of the pointer, in pixels from the bottom-left corner.</summary>
		public Vector2 position { get; set; }
	}
}
