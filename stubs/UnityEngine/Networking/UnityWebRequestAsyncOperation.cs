// Stand-in for Unity's UnityWebRequestAsyncOperation: done once its request's response or error has arrived, as seen from the player loop.
namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		readonly UnityWebRequest m_Request;

		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
			: base(null)
		{
			m_Request = request;
		}

		internal override bool PollDone() => m_Request.Finished;
	}
}
