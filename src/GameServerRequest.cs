/*
 * GameServerPostRequest describes one POST for GameServerAPI.Post: a path under the v2 base URL, a
 * body and a reply callback. GameServerUpdater calls CheckServer every frame once Time.time passes
 * NextCheckTime, so StartUpdater must set the target first.
 */
using System;
using UnityEngine;

[Serializable]
public class GameServerPostRequest<T1, T2> where T2 : BaseServerResponce, new()
{
    public string path;
    public Action<T2> callback;
    public T1 postData;
}

public class GameServerUpdater : MonoBehaviour {

    private GameServer _target;

    public void StartUpdater(GameServer target)
    {
        _target = target;
        enabled = true;
    }

    void Update()
    {
        if (Time.time > _target.NextCheckTime)
        {
            _target.CheckServer();
        }
    }
}
