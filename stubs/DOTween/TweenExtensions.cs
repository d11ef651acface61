// Stand-in for DOTween (DG.Tweening): TweenExtensions, the controls and queries of a live tween.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		/// <summary>Jumps to the end: OnComplete fires and an auto-kill tween is killed. No effect on endless loops or nested tweens.</summary>
		public static void Complete(this Tween t)
		{
			t.DoComplete(false);
		}

		/// <summary>As Complete(); withCallbacks also fires the callbacks inserted in a Sequence on the way.</summary>
		public static void Complete(this Tween t, bool withCallbacks)
		{
			t.DoComplete(withCallbacks);
		}

		/// <summary>Kills the tween (no effect on a nested tween); with complete, it first jumps to its end.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (!t.m_Active || t.m_SequenceParent != null)
			{
				return;
			}
			if (complete)
			{
				t.DoComplete(false);
			}
			t.DoKill();
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.m_Active && t.m_SequenceParent == null && !t.m_Complete)
			{
				t.m_Playing = true;
			}
			return t;
		}

		/// <summary>True while the tween is alive and playing (its delay included); false for no tween.</summary>
		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.m_Active && t.m_Playing;
		}

		/// <summary>The duration with all loops (infinity for endless loops), delay excluded.</summary>
		public static float Duration(this Tween t)
		{
			return t.FullDuration;
		}
	}
}
