// The player's taps, drags, presses and clicks as the host feeds them to the game.
using System;
using System.Linq;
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
		int index = 0;
		int hash = name.LastIndexOf('#');
		if (hash > 0)
		{
			index = int.Parse(name.Substring(hash + 1));
			name = name.Substring(0, hash);
		}
		Selectable button = UnityEngine.Object.FindObjectsOfType<Selectable>()
			.Where(b => b is IPointerClickHandler && (name.Contains('/') ? ("/" + PathOf(b.transform)).EndsWith("/" + name) : b.name == name))
			.Skip(index).FirstOrDefault();
		if (button == null)
		{
			Console.Error.WriteLine("no active button named " + name);
			return false;
		}
		// As Unity's event system does, an exception in a click handler is logged and the game goes on.
		try
		{
			((IPointerClickHandler)button).OnPointerClick(new PointerEventData(null));
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		return true;
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
