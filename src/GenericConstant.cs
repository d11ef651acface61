/// <summary>
/// Named pair of a string key and a typed value.
/// </summary>
public class GenericConstant<T>
{
	public string key;
	public T value;
}
