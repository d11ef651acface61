// Stand-in for Unity's RectOffset: left, right, top and bottom insets (a layout group's padding).
using System;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		[SerializeField]
		int m_Left;

		[SerializeField]
		int m_Right;

		[SerializeField]
		int m_Top;

		[SerializeField]
		int m_Bottom;

		public int left => m_Left;

		public int top => m_Top;

		public int horizontal => m_Left + m_Right;

		public int vertical => m_Top + m_Bottom;
	}
}
