using System;
using Facebook.Unity;
using UnityEngine.Events;

/// <summary>
/// Inspector event that receives the result of a Facebook share. It can be passed where an
/// Action of the result is expected, such as EventHelper.SafeCall; a missing event gives null.
/// </summary>
[Serializable]
public class UnityFBEvent : UnityEvent<IShareResult>
{
    public static implicit operator Action<IShareResult>(UnityFBEvent unityEvent)
    {
        return unityEvent == null ? null : new Action<IShareResult>(unityEvent.Invoke);
    }
}
