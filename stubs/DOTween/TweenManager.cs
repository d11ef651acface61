// Stand-in for DOTween (DG.Tweening.Core): the tween list and the hidden [DOTween] object whose Update advances the tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	/// <summary>
	/// The hidden object that DOTween makes on first use (kept across scene loads). Its Update
	/// advances every playing root tween by Time.deltaTime, or Time.unscaledDeltaTime for a tween
	/// that ignores the time scale. When it is destroyed (e.g. Player.Reset) the tweens go with it.
	/// </summary>
	internal sealed class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
		}

		void OnDestroy()
		{
			TweenManager.Clear(this);
		}
	}

	internal static class TweenManager
	{
		static readonly List<Tween> s_Tweens = new List<Tween>();

		static DOTweenComponent s_Component;

		/// <summary>Starts driving a new root tween, making the [DOTween] object first if there is none.</summary>
		internal static void Add(Tween t)
		{
			if (!s_Component)
			{
				if ((object)s_Component != null)
				{
					Clear(s_Component);
				}
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_Component = go.AddComponent<DOTweenComponent>();
			}
			s_Tweens.Add(t);
		}

		internal static void Remove(Tween t) => s_Tweens.Remove(t);

		/// <summary>The live root tweens, in the order they were made.</summary>
		internal static Tween[] Active() => s_Tweens.ToArray();

		internal static void Update(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Tween t in s_Tweens.ToArray())
			{
				if (!t.m_Active || !t.m_Playing || t.m_SequenceParent != null)
				{
					continue;
				}
				try
				{
					t.Advance(t.m_IndependentUpdate ? unscaledDeltaTime : deltaTime);
				}
				catch (Exception e)
				{
					// DOTween's safe mode: a tween whose update fails is killed, with a warning.
					Debug.LogWarning("DOTween: an error in a tween's update was taken care of; the tween is killed: " + e);
					t.DoKill();
				}
			}
		}

		internal static void Clear(DOTweenComponent component)
		{
			if ((object)component != s_Component)
			{
				return;
			}
			foreach (Tween t in s_Tweens.ToArray())
			{
				t.DoKill();
			}
			s_Tweens.Clear();
			s_Component = null;
		}
	}
}
