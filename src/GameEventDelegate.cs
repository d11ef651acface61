/// <summary>
/// Handler a game event calls with arguments derived from GameEventArgs.
/// </summary>
public delegate void GameEventDelegate<T>(T args) where T : GameEventArgs;
