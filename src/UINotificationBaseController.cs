/*
 * Keeps a tree of named counters and a list of UI badge objects; a change to a counter propagates
 * up through its ancestors. UpdateNotifications pushes each matching counter's value to the
 * badges, activating those above zero and disabling the rest. Counters are matched by name plus
 * specialID, so several nodes can share a name under different ids. Subclasses fill the tree.
 */
using System.Collections.Generic;

public class UINotificationBaseController
{
	protected class Notifier
	{
		public Notifier parent;

		public UINotificationNames.Names name;

		public int value;

		public string specialID;

		public Notifier(UINotificationNames.Names name, Notifier parent = null, string specialID = "")
		{
			this.name = name;
			value = 0;
			this.specialID = specialID;
			this.parent = parent;
		}

		public void addValue(int value)
		{
			this.value += value;
			if (parent != null)
			{
				parent.addValue(value);
			}
		}

		/// <summary>
		/// With no argument, the node is cleared and its whole value is removed from each ancestor.
		/// With an amount, the node is clamped at zero but the full amount still goes up. E.g. a
		/// node at 2 asked to remove 5 drops to 0 while its parent loses 5, also clamped at zero.
		/// </summary>
		public void removeValue(int value = 0)
		{
			if (value == 0)
			{
				if (parent != null && this.value != 0)
				{
					parent.removeValue(this.value);
				}
				this.value = 0;
				return;
			}
			this.value -= value;
			if (this.value < 0)
			{
				this.value = 0;
			}
			if (parent != null)
			{
				parent.removeValue(value);
			}
		}
	}

	protected List<UINotification> _objectsList;

	protected List<Notifier> _notificationsList;

	public UINotificationBaseController()
	{
		_notificationsList = new List<Notifier>();
		_objectsList = new List<UINotification>();
	}

	public virtual void Init()
	{
	}

	public void AddNotificationObject(UINotification uiObject)
	{
		if (!_objectsList.Contains(uiObject))
		{
			_objectsList.Add(uiObject);
		}
	}

	public void ClearNotificationObjects()
	{
		_objectsList.Clear();
	}

	public virtual void UpdateNotifications()
	{
		if (_notificationsList == null)
		{
			return;
		}
		foreach (UINotification uiObject in _objectsList)
		{
			// Badges with no matching notifier are left unchanged.
			Notifier notifier = _notificationsList.Find((Notifier e) => e.name == uiObject.notificationName && uiObject.specialID == e.specialID);
			if (notifier != null)
			{
				if (notifier.value > 0)
				{
					uiObject.Activate(notifier.value);
				}
				else
				{
					uiObject.Disable();
				}
			}
		}
	}

	public virtual void AddNotifier(UINotificationNames.Names name, int value = 1, string specialID = "")
	{
		// Unknown name and id pairs are ignored; counters are never created here.
		Notifier notifier = _notificationsList.Find((Notifier e) => e.name == name && e.specialID == specialID);
		if (notifier != null)
		{
			notifier.addValue(value);
			UpdateNotifications();
		}
	}

	public virtual void RemoveNotifier(UINotificationNames.Names name, string specialID = "")
	{
		Notifier notifier = _notificationsList.Find((Notifier e) => e.name == name && e.specialID == specialID);
		if (notifier == null)
		{
			return;
		}
		notifier.removeValue();
		UpdateNotifications();
	}
}
