// Stand-in for Unity's UnityEngine.UI.Slider: a value kept between minValue and maxValue that fires onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		[SerializeField]
		float m_MinValue;

		[SerializeField]
		float m_MaxValue = 1f;

		[SerializeField]
		float m_Value;

		[SerializeField]
		SliderEvent m_OnValueChanged = new SliderEvent();

		protected Slider()
		{
		}

		public SliderEvent onValueChanged => m_OnValueChanged;

		/// <summary>Changing the range clamps the value into it again (firing onValueChanged if it moves).</summary>
		public float minValue
		{
			get { return m_MinValue; }
			set
			{
				if (m_MinValue != value)
				{
					m_MinValue = value;
					Set(m_Value);
				}
			}
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set
			{
				if (m_MaxValue != value)
				{
					m_MaxValue = value;
					Set(m_Value);
				}
			}
		}

		public float value
		{
			get { return m_Value; }
			set { Set(value); }
		}

		void Set(float input)
		{
			float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_Value == newValue)
			{
				return;
			}
			m_Value = newValue;
			m_OnValueChanged.Invoke(newValue);
		}
	}
}
