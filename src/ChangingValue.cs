using System;
using UnityEngine.Events;

/// <summary>
/// A value that tells its listeners the previous and the new value on every assignment.
/// </summary>
public class ChangingValue<T>
{
	[Serializable]
	public class ValueChangedEvent : UnityEvent<T, T>
	{
	}

	private T m_Value;

	public ValueChangedEvent OnValueChanged { get; } = new ValueChangedEvent();

	public ChangingValue(T value)
	{
		m_Value = value;
	}

	public ChangingValue(T value, UnityAction<T, T> onValueChanged) : this(value)
	{
		OnValueChanged.AddListener(onValueChanged);
	}

	public T Value
	{
		get
		{
			return m_Value;
		}
		set
		{
			T previous = m_Value;
			m_Value = value;
			OnValueChanged.Invoke(previous, value);
		}
	}
}
