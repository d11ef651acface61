// Stand-in for Unity's UnityEngine.UI.ToggleGroup: of the toggles on its object's children, turning one on turns the others off, and the last one on stays on.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		protected ToggleGroup()
		{
		}

		/// <summary>Turns off the group's other toggles that are on; their change events fire.</summary>
		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in GetComponentsInChildren<Toggle>())
			{
				if (other != toggle && other.group == this)
				{
					other.isOn = false;
				}
			}
		}
	}
}
