// Stand-in for DOTween's TextMesh Pro module (DG.Tweening.ShortcutExtensionsTMPText): tweens of a TMP_Text's colour and visible characters.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensionsTMPText
	{
		/// <summary>Tweens only the alpha of the text's colour.</summary>
		public static TweenerCore<Color, Color, ColorOptions> DOFade(this TMP_Text target, float endValue, float duration)
		{
			var t = new TweenerCore<Color, Color, ColorOptions>(ColorPlugin.Instance, () => target.color, x => target.color = x, new Color(0f, 0f, 0f, endValue), duration);
			t.m_PlugOptions.alphaOnly = true;
			return DOTween.Create(t, target);
		}

		public static TweenerCore<Color, Color, ColorOptions> DOColor(this TMP_Text target, Color endValue, float duration)
		{
			var t = new TweenerCore<Color, Color, ColorOptions>(ColorPlugin.Instance, () => target.color, x => target.color = x, endValue, duration);
			return DOTween.Create(t, target);
		}

		/// <summary>Reveals (or hides) characters one by one, from the current maxVisibleCharacters to the end value.</summary>
		public static TweenerCore<int, int, NoOptions> DOMaxVisibleCharacters(this TMP_Text target, int endValue, float duration)
		{
			var t = new TweenerCore<int, int, NoOptions>(IntPlugin.Instance, () => target.maxVisibleCharacters, x => target.maxVisibleCharacters = x, endValue, duration);
			return DOTween.Create(t, target);
		}
	}
}
