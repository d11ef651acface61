// Stand-in for Unity's UnityEngine.UI.Toggle: an on/off switch that fires onValueChanged when isOn changes; a click flips it; a toggle group keeps one on.
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		[SerializeField]
		bool m_IsOn;

		public ToggleEvent onValueChanged = new ToggleEvent();

		protected Toggle()
		{
		}

		/// <summary>The ToggleGroup on the parent object, if any (a description cannot point a child at its parent).</summary>
		public ToggleGroup group => transform.parent != null ? transform.parent.GetComponent<ToggleGroup>() : null;

		/// <summary>
		/// As in Unity: on, it turns the rest of its group off first; off, as the group's last one
		/// on, it stays on (and says so).
		/// </summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
				{
					return;
				}
				m_IsOn = value;
				ToggleGroup toggleGroup = group;
				if (toggleGroup != null && toggleGroup.isActiveAndEnabled && IsActive() && (m_IsOn || !toggleGroup.GetComponentsInChildren<Toggle>().Any(t => t.isOn && t.group == toggleGroup)))
				{
					m_IsOn = true;
					toggleGroup.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		/// <summary>A click on an active, interactable toggle flips isOn.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable())
			{
				return;
			}
			isOn = !isOn;
		}
	}
}
