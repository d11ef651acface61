/// <summary>
/// A value's change: what it was and what it is now.
/// </summary>
public class ValueChangedArgs<T> : GameEventArgs
{
	public T Old { get; set; }

	public T New { get; set; }
}
