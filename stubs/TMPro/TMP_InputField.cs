// Stand-in for TextMesh Pro's TMP_InputField: an editable text field that keeps its text and fires onValueChanged when the text changes.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_InputField : Selectable
	{
		public delegate char OnValidateInput(string text, int charIndex, char addedChar);

		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[SerializeField]
		protected string m_Text = string.Empty;

		[SerializeField]
		protected int m_CharacterLimit;

		[SerializeField]
		OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		OnValidateInput m_OnValidateInput;

		protected TMP_InputField()
		{
		}

		public OnChangeEvent onValueChanged => m_OnValueChanged;

		/// <summary>Checks each typed character; returning '\0' rejects it. Kept for the typing that the player does.</summary>
		public OnValidateInput onValidateInput
		{
			get { return m_OnValidateInput; }
			set { m_OnValidateInput = value; }
		}

		/// <summary>The most characters the field holds; 0 for no limit.</summary>
		public int characterLimit
		{
			get { return m_CharacterLimit; }
			set { m_CharacterLimit = Math.Max(0, value); }
		}

		/// <summary>The field's text; setting a different text fires onValueChanged.</summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				value = (value ?? string.Empty).Replace("\0", string.Empty);
				if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit)
				{
					value = value.Substring(0, m_CharacterLimit);
				}
				if (m_Text == value)
				{
					return;
				}
				m_Text = value;
				m_OnValueChanged.Invoke(m_Text);
			}
		}
	}
}
