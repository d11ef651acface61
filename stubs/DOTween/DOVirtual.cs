// Stand-in for DOTween (DG.Tweening): DOVirtual.DelayedCall, a callback after a delay of unscaled time.
namespace DG.Tweening
{
	public static class DOVirtual
	{
		/// <summary>Calls back once the delay has passed; as in DOTween by default, the delay ignores Time.timeScale.</summary>
		public static Tween DelayedCall(float delay, TweenCallback callback)
		{
			Sequence s = DOTween.Sequence();
			s.DoAppendInterval(delay);
			s.m_OnStepComplete = callback;
			s.m_IndependentUpdate = true;
			return s;
		}
	}
}
