// Stand-in for Unity's Camera: an orthographic camera filling the stand-in screen, with Unity's screen/world conversions.
namespace UnityEngine
{
	/// <summary>
	/// The camera looks along its transform's forward axis; its scale is ignored, as in Unity. The
	/// view is orthographic: it spans orthographicSize world units from the centre to the top edge,
	/// and orthographicSize * aspect to the side edges. Screen points are in pixels from the
	/// bottom-left corner of Screen; their z is the distance in front of the camera.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		[SerializeField]
		float m_OrthographicSize = 5f;

		[SerializeField]
		float m_NearClipPlane = 0.3f;

		/// <summary>The first enabled camera tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
					{
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>Half the height of the view in world units.</summary>
		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		float PixelWidth => Screen.width;

		float PixelHeight => Screen.height;

		float Aspect => PixelWidth / PixelHeight;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = (position.x / PixelWidth * 2f - 1f) * m_OrthographicSize * Aspect;
			float y = (position.y / PixelHeight * 2f - 1f) * m_OrthographicSize;
			return transform.position + transform.rotation * new Vector3(x, y, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x = (local.x / (m_OrthographicSize * Aspect) + 1f) * 0.5f * PixelWidth;
			float y = (local.y / m_OrthographicSize + 1f) * 0.5f * PixelHeight;
			return new Vector3(x, y, local.z);
		}

		/// <summary>A ray from the screen point on the near clip plane, along the camera's forward axis.</summary>
		public Ray ScreenPointToRay(Vector3 pos)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, m_NearClipPlane));
			return new Ray(origin, transform.forward);
		}
	}
}
