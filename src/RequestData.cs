using System;
using System.Collections.Generic;

/// <summary>
/// Save section of the inbox entries the game itself created.
/// </summary>
[Serializable]
public class RequestData : BaseData
{
    public List<RequestInfo> requests = new List<RequestInfo>();

    public override void Update()
    {
        requests = new List<RequestInfo>(MonoSingleton<RequestsManager>.Instance.requests);
    }

    public override void Apply()
    {
        base.Apply();
        MonoSingleton<RequestsManager>.Instance.requests = new List<RequestInfo>(requests);
    }
}
