// Stand-in for Unity's UnityEngine.Playables (PlayableGraph, IPlayable, IPlayableOutput, PlayableOutputExtensions): a graph that, when played, starts its outputs with their source playables.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
	/// <summary>What a playable or an output of a graph holds; the graph plays each output's source.</summary>
	internal abstract class PlayableNode
	{
		internal PlayableGraph.Graph m_Graph;

		internal PlayableNode m_Source;

		/// <summary>Starts what this output drives with its source.</summary>
		internal virtual void Start()
		{
		}
	}

	public interface IPlayable
	{
		internal PlayableNode Node { get; }
	}

	public interface IPlayableOutput
	{
		internal PlayableNode Node { get; }
	}

	/// <summary>
	/// Play starts every output with the playable connected to it; what an output drives (an
	/// Animator) then advances with game time in the player loop.
	/// </summary>
	public struct PlayableGraph
	{
		internal sealed class Graph
		{
			internal readonly List<PlayableNode> m_Outputs = new List<PlayableNode>();

			internal bool m_Playing;

			internal bool m_Destroyed;
		}

		internal Graph m_Graph;

		public static PlayableGraph Create()
		{
			return new PlayableGraph { m_Graph = new Graph() };
		}

		internal T Add<T>(T node) where T : PlayableNode
		{
			node.m_Graph = m_Graph;
			return node;
		}

		internal void AddOutput(PlayableNode output)
		{
			Add(output);
			m_Graph.m_Outputs.Add(output);
		}

		/// <summary>False for a default graph and for one that was destroyed.</summary>
		public bool IsValid()
		{
			return m_Graph != null && !m_Graph.m_Destroyed;
		}

		/// <summary>Stops the graph; it plays no more.</summary>
		public void Destroy()
		{
			m_Graph.m_Destroyed = true;
			m_Graph.m_Playing = false;
		}

		public void Play()
		{
			if (m_Graph.m_Playing)
			{
				return;
			}
			m_Graph.m_Playing = true;
			foreach (PlayableNode output in m_Graph.m_Outputs)
			{
				output.Start();
			}
		}
	}

	public static class PlayableOutputExtensions
	{
		public static void SetSourcePlayable<U, V>(this U output, V value) where U : struct, IPlayableOutput where V : struct, IPlayable
		{
			output.Node.m_Source = value.Node;
			if (output.Node.m_Graph.m_Playing)
			{
				output.Node.Start();
			}
		}
	}
}
