// Stand-in for Unity's UnityEngine.Animations playables (AnimationClipPlayable, AnimationPlayableOutput): a clip played on an Animator through a PlayableGraph.
using UnityEngine.Playables;

namespace UnityEngine.Animations
{
	internal sealed class ClipNode : PlayableNode
	{
		internal AnimationClip m_Clip;
	}

	internal sealed class AnimatorOutputNode : PlayableNode
	{
		internal Animator m_Target;

		/// <summary>The Animator's current state becomes the source clip, for the clip's length.</summary>
		internal override void Start()
		{
			if (m_Target && m_Source is ClipNode clip && clip.m_Clip)
			{
				m_Target.PlayState(Animator.StringToHash(clip.m_Clip.name), clip.m_Clip.length);
			}
		}
	}

	public struct AnimationClipPlayable : IPlayable
	{
		ClipNode m_Node;

		PlayableNode IPlayable.Node => m_Node;

		public static AnimationClipPlayable Create(PlayableGraph graph, AnimationClip clip)
		{
			return new AnimationClipPlayable { m_Node = graph.Add(new ClipNode { m_Clip = clip }) };
		}
	}

	public struct AnimationPlayableOutput : IPlayableOutput
	{
		AnimatorOutputNode m_Node;

		PlayableNode IPlayableOutput.Node => m_Node;

		public static AnimationPlayableOutput Create(PlayableGraph graph, string name, Animator target)
		{
			var node = new AnimatorOutputNode { m_Target = target };
			graph.AddOutput(node);
			return new AnimationPlayableOutput { m_Node = node };
		}
	}
}
