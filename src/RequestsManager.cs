using System.Collections.Generic;

/// <summary>
/// The inbox entries the game itself creates (gifts); they are saved with the player's progress
/// and shown next to the Facebook requests.
/// </summary>
public class RequestsManager : MonoSingleton<RequestsManager>
{
    public List<RequestInfo> requests = new List<RequestInfo>();

    public void AddRequest(RequestInfo request)
    {
        requests.Add(request);
        MessagesManager messages = SimpleMonoSingleton<MessagesManager>.Instance;
        EventHelper.SafeCall(messages.UpdateMessagesCount, messages.MessagesCount + 1);
    }

    public void RemoveRequest(RequestInfo request)
    {
        if (requests.Remove(request))
        {
            MessagesManager messages = SimpleMonoSingleton<MessagesManager>.Instance;
            EventHelper.SafeCall(messages.UpdateMessagesCount, messages.MessagesCount > 0 ? messages.MessagesCount - 1 : 0);
        }
    }
}
