// The player's taps, drags, presses, clicks and typing as the host feeds them to the game.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class HostInput
{
	/// <summary>Presses at one point, moves to another over some frames and releases there.</summary>
	public static int Drag(Vector3 from, Vector3 to, int steps)
	{
		Input.SetMouse(from, true);
		Player.Frame();
		for (int i = 1; i <= steps; i++)
		{
			Input.SetMouse(Vector3.Lerp(from, to, (float)i / steps), true);
			Player.Frame();
		}
		Input.SetMouse(to, false);
		Player.Frame();
		return steps + 2;
	}

	/// <summary>
	/// Clicks the active button (or toggle) of that name, as a tap on it would; a name with a "/"
	/// is the end of its object path, and "#N" picks the Nth (from 0) where several match. False
	/// when there is none.
	/// </summary>
	public static bool Click(string name)
	{
		Selectable button = Find<Selectable>(name, b => b is IPointerClickHandler);
		if (button == null)
		{
			Console.Error.WriteLine("no active button named " + name);
			return false;
		}
		// As Unity's event system does, every click handler of the object is clicked; an exception in
		// a click handler is logged and the game goes on.
		try
		{
			foreach (IPointerClickHandler handler in button.GetComponents<IPointerClickHandler>())
			{
				handler.OnPointerClick(new PointerEventData(null));
			}
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		return true;
	}

	/// <summary>
	/// Types a text into the active input field of that name (or path end, "#N", as Click), as a
	/// player's keyboard does: the field's text is cleared, then each character goes through the
	/// field's check and limit (onValueChanged fires at each change).
	/// False when there is none.
	/// </summary>
	public static bool Type(string name, string text)
	{
		TMP_InputField field = Find<TMP_InputField>(name, f => f.IsInteractable());
		if (field == null)
		{
			Console.Error.WriteLine("no active input field named " + name);
			return false;
		}
		try
		{
			field.text = string.Empty;
			foreach (char typed in text)
			{
				char ch = field.onValidateInput == null ? typed : field.onValidateInput(field.text, field.text.Length, typed);
				if (ch != '\0')
				{
					field.text += ch;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		return true;
	}

	/// <summary>The Nth ("#N", from 0) active object of that name (or path end) that passes the test.</summary>
	static T Find<T>(string name, Func<T, bool> test) where T : Selectable
	{
		int index = 0;
		int hash = name.LastIndexOf('#');
		if (hash > 0)
		{
			index = int.Parse(name.Substring(hash + 1));
			name = name.Substring(0, hash);
		}
		return UnityEngine.Object.FindObjectsOfType<T>()
			.Where(b => test(b) && (name.Contains('/') ? ("/" + PathOf(b.transform)).EndsWith("/" + name) : b.name == name))
			.Skip(index).FirstOrDefault();
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
