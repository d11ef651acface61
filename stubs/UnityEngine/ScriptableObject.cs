// Stand-in for Unity's ScriptableObject and TextAsset: data assets.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			var asset = (ScriptableObject)Activator.CreateInstance(type, true);
			Messages.SendAsset(asset, "Awake");
			Messages.SendAsset(asset, "OnEnable");
			return asset;
		}
	}

	public class TextAsset : Object
	{
		readonly string m_Text;

		public TextAsset(string text)
		{
			m_Text = text;
		}

		public string text => m_Text;

		/// <summary>
		/// This stub encodes the text as UTF-8, unlike Unity, whose TextAsset.bytes gives the asset
		/// file's raw bytes.
		/// </summary>
		public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(m_Text);
	}
}
