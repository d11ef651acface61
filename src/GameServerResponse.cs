/*
 * Fixes the generic GameServerResponse to a string type argument.
 */
using System;
using Tournaments.Network;
using UnityEngine;

[Serializable]
public class GameServerResponse : GameServerResponse<string>
{}
