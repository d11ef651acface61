/*
 * Opens a sharing window and sets its ShareItemId inside SetWindow, before the base node calls
 * OpenWindow, which reads that id.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	public class OpenFBSharingWindowNode : OpenWindowNode
	{
		public string ShareItemId;

		protected UIFBSharingWindow m_ShareWindow;

		public OpenFBSharingWindowNode()
		{
		}

		protected override void SetWindow()
		{
			base.SetWindow();

			m_ShareWindow = (UIFBSharingWindow)m_Window;
			if (m_ShareWindow)
			{
				m_ShareWindow.ShareItemId = ShareItemId;
			}
		}
	}
}
