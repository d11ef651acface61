// Stand-in for DOTween's UI module (DG.Tweening.DOTweenModuleUI): tweens of an Image's colour, a Slider's value and a RectTransform's size.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTweenModuleUI
	{
		/// <summary>Tweens only the alpha of the image's colour.</summary>
		public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
		{
			var t = new TweenerCore<Color, Color, ColorOptions>(ColorPlugin.Instance, () => target.color, x => target.color = x, new Color(0f, 0f, 0f, endValue), duration);
			t.m_PlugOptions.alphaOnly = true;
			return DOTween.Create(t, target);
		}

		public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
		{
			var t = new TweenerCore<Color, Color, ColorOptions>(ColorPlugin.Instance, () => target.color, x => target.color = x, endValue, duration);
			return DOTween.Create(t, target);
		}

		/// <summary>Tweens the slider's value (through its setter, so it clamps and notifies as usual).</summary>
		public static TweenerCore<float, float, FloatOptions> DOValue(this Slider target, float endValue, float duration)
		{
			var t = new TweenerCore<float, float, FloatOptions>(FloatPlugin.Instance, () => target.value, x => target.value = x, endValue, duration);
			return DOTween.Create(t, target);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
		{
			var t = new TweenerCore<Vector2, Vector2, VectorOptions>(Vector2Plugin.Instance, () => target.sizeDelta, x => target.sizeDelta = x, endValue, duration);
			return DOTween.Create(t, target);
		}
	}
}
