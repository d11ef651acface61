// Stand-in for Unity's AsyncOperation: finishes in the player loop; a scene load waits for allowSceneActivation.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		readonly Action m_Work;

		internal AsyncOperation(Action work)
		{
			m_Work = work;
		}

		bool m_Done;

		public bool isDone
		{
			get
			{
				if (!m_Done && PollDone())
				{
					Complete();
				}
				return m_Done;
			}
		}

		/// <summary>Lets a derived operation whose work ends on another thread report it; read on the main thread through isDone.</summary>
		internal virtual bool PollDone() => false;

		public float progress => isDone ? 1f : 0.9f;

		public bool allowSceneActivation { get; set; } = true;

		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			m_Work?.Invoke();
			m_Done = true;
			completed?.Invoke(this);
		}
	}
}
