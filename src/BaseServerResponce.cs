/*
 * Base for server reply types. JsonUtility fills the serialized status, code and gameErrorMessage
 * from the reply body, and Status turns the raw status string into one of three results.
 */
using System;
using Tournaments.Network;
using UnityEngine;

/// <summary>
/// Описывает любой ответ сервера - парсится отдельно для Gsonов ( ответ в json 200) / напрямую для os-status
/// </summary>
[Serializable]
public class BaseServerResponce
{
    [SerializeField]
    protected string status;

    public int          code;
    public string       gameErrorMessage;
    /// <summary>
    /// Only the exact strings "ok" and "WWWerror" map to Ok and ServerError; anything else,
    /// including null or a missing key, reads as GameError.
    /// </summary>
    public GameServerResponseStatus Status  => "ok".Equals(status)
                                               ? GameServerResponseStatus.Ok
                                               : "WWWerror".Equals(status)
                                                 ? GameServerResponseStatus.ServerError
                                                 : GameServerResponseStatus.GameError;
    public string RawStatus => status;

    public void SetStatus(string serverStatus)
    {
        status = serverStatus;
    }

}
