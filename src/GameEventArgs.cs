using System;

/// <summary>
/// Base of the arguments that game events carry.
/// </summary>
public class GameEventArgs : EventArgs
{
}
