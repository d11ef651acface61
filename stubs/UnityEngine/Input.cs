// Stand-in for Unity's Input (with Touch, TouchPhase and KeyCode): mouse, one touch and keys that a host feeds between frames, with Unity's per-frame edges.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The host feeds the pointer and keys: <see cref="SetMouse"/> and <see cref="PressKey"/>. A change fed while Time.frameCount is N counts as happening in frame
	/// N + 1, the next frame that Player.Frame() runs (and in frame N itself, for a caller that reads
	/// Input between frames, right after feeding). So a press fed before a frame makes
	/// GetMouseButtonDown true during that frame only, GetMouseButton stays true while the button is
	/// held, and GetMouseButtonUp is true in the frame of the release. Player.Reset() forgets it all.
	/// </summary>
	public static class Input
	{
		const int MouseButtons = 3;

		static readonly bool[] s_Held = new bool[MouseButtons];

		static readonly int[] s_DownFrame = new int[MouseButtons];

		static readonly int[] s_UpFrame = new int[MouseButtons];

		static readonly Dictionary<KeyCode, int> s_KeyDownFrame = new Dictionary<KeyCode, int>();

		public static Vector3 mousePosition { get; private set; }

		public static bool multiTouchEnabled { get; set; } = true;

		/// <summary>True from the frame the change was fed up to and including the first frame run after it.</summary>
		static bool IsThisFrame(int fedFrame)
		{
			int frame = Time.frameCount;
			return frame == fedFrame || frame == fedFrame + 1;
		}

		/// <summary>Host: moves the mouse and sets whether the button (0 left, 1 right, 2 middle) is held.</summary>
		public static void SetMouse(Vector3 position, bool pressed, int button = 0)
		{
			mousePosition = position;
			if (pressed && !s_Held[button])
			{
				s_DownFrame[button] = Time.frameCount;
			}
			else if (!pressed && s_Held[button])
			{
				s_UpFrame[button] = Time.frameCount;
			}
			s_Held[button] = pressed;
		}

		/// <summary>Host: puts the one finger on the screen at the position, moves it, or lifts it.</summary>

		/// <summary>Host: a key press; GetKeyDown answers true for that key in the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			s_KeyDownFrame[key] = Time.frameCount;
		}

		internal static void Reset()
		{
			for (int i = 0; i < MouseButtons; i++)
			{
				s_Held[i] = false;
				s_DownFrame[i] = s_UpFrame[i] = -10;
			}
			s_KeyDownFrame.Clear();
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}

		static Input()
		{
			Reset();
		}

		public static bool GetMouseButtonDown(int button) => IsThisFrame(s_DownFrame[button]);

		public static bool GetMouseButton(int button) => s_Held[button] || IsThisFrame(s_DownFrame[button]);

		public static bool GetMouseButtonUp(int button) => IsThisFrame(s_UpFrame[button]);

		public static bool GetKeyDown(KeyCode key) => s_KeyDownFrame.TryGetValue(key, out int frame) && IsThisFrame(frame);

		/// <summary>This machine has no touch screen: the host feeds the mouse.</summary>
		public static int touchCount => 0;

		public static Touch GetTouch(int index)
		{
			throw new System.ArgumentException("Index out of bounds.");
		}
	}

	public struct Touch
	{
		public Vector2 position { get; set; }

		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		KeypadEnter = 271
	}
}
