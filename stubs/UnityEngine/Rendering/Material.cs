// Stand-in for Unity's Material: a named set of shader property values that code sets and reads back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		internal Material(string name)
		{
			this.name = name;
		}

		/// <summary>A copy of another material, with its name and property values.</summary>
		public Material(Material source)
		{
			if ((object)source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}
			name = source.name;
			foreach (KeyValuePair<string, float> pair in source.m_Floats)
			{
				m_Floats[pair.Key] = pair.Value;
			}
		}

		public void SetFloat(string name, float value)
		{
			m_Floats[name] = value;
		}

		/// <summary>The value last set; 0 for a property never set.</summary>
		public float GetFloat(string name)
		{
			return m_Floats.TryGetValue(name, out float value) ? value : 0f;
		}
	}
}
