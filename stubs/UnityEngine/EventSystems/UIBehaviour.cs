// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour: the base of UI components, with overridable lifecycle messages.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		/// <summary>Whether the component is enabled and its GameObject active.</summary>
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}
}
