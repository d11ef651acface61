// Stand-in for Unity's Canvas and CanvasGroup: a root canvas spans the screen, and the canvas update (UI layout and mesh rebuild) runs once a frame; nothing is drawn.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A root canvas (no enabled Canvas above it) draws over the screen, as Unity's Screen Space -
	/// Overlay: while enabled, its RectTransform is held at the screen's size with its centre at the
	/// screen's centre, so world coordinates under it are screen pixels. In LateUpdate, the first
	/// enabled canvas of a frame raises the update that Unity runs before canvases render.
	/// </summary>
	public sealed class Canvas : Behaviour
	{
		internal static event Action s_WillRenderCanvases;

		static int s_LastUpdateFrame = -1;

		bool IsRootCanvas
		{
			get
			{
				for (Transform t = transform.parent; (object)t != null; t = t.parent)
				{
					Canvas parent = t.GetComponent<Canvas>();
					if (parent != null && parent.enabled)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>Whether a nested canvas draws in its own sorting order rather than its parent's; kept, nothing is drawn.</summary>
		public bool overrideSorting { get; set; }

		/// <summary>Runs the canvas update now: dirty layouts are laid out and dirty graphics rebuilt.</summary>
		public static void ForceUpdateCanvases()
		{
			s_WillRenderCanvases?.Invoke();
		}

		void OnEnable()
		{
			DriveRootRect();
		}

		void LateUpdate()
		{
			DriveRootRect();
			if (s_LastUpdateFrame == Time.frameCount)
			{
				return;
			}
			s_LastUpdateFrame = Time.frameCount;
			s_WillRenderCanvases?.Invoke();
		}

		void DriveRootRect()
		{
			if (!IsRootCanvas || !(transform is RectTransform rect))
			{
				return;
			}
			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.zero;
			rect.pivot = new Vector2(0.5f, 0.5f);
			rect.sizeDelta = new Vector2(Screen.width, Screen.height);
			rect.rotation = Quaternion.identity;
			if ((object)rect.parent == null)
			{
				rect.localScale = Vector3.one;
			}
			rect.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField]
		float m_Alpha = 1f;

		[SerializeField]
		bool m_Interactable = true;

		/// <summary>Opacity of the group's UI, kept between 0 and 1.</summary>
		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		/// <summary>When false, no Selectable under the group accepts input.</summary>
		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}
	}
}
