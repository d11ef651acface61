// Stand-in for DOTween (DG.Tweening.Core): TweenerCore, a tweener that drives one value through a getter and a setter.
using DG.Tweening.Plugins;

namespace DG.Tweening.Core
{
	/// <summary>
	/// T1 is the type of the value set, T2 the type of the start and end values (e.g. a Path), and
	/// TPlugOptions the plugin's options. The start value is read through the getter when the tween
	/// starts (after its delay); each move sets the value through the setter.
	/// </summary>
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		internal DOGetter<T1> m_Getter;

		internal DOSetter<T1> m_Setter;

		internal T2 m_StartValue;

		internal T2 m_EndValue;

		internal T2 m_ChangeValue;

		internal TPlugOptions m_PlugOptions;

		internal ITweenPlugin<T1, T2, TPlugOptions> m_Plugin;

		internal TweenerCore(ITweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
		{
			m_Plugin = plugin;
			m_Getter = getter;
			m_Setter = setter;
			m_EndValue = endValue;
			m_Duration = duration < 0f ? 0f : duration;
		}

		internal override void Startup() => m_Plugin.Startup(this);

		internal override void Evaluate(float eased) => m_Plugin.Evaluate(this, eased);
	}
}
