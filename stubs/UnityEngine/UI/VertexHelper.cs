// Stand-in for Unity's UnityEngine.UI.VertexHelper: the vertex and triangle lists a Graphic fills to build its mesh.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		readonly List<UIVertex> m_Vertices = new List<UIVertex>();

		readonly List<int> m_Indices = new List<int>();

		public VertexHelper()
		{
		}

		public int currentVertCount => m_Vertices.Count;

		public void Clear()
		{
			m_Vertices.Clear();
			m_Indices.Clear();
		}

		/// <summary>Copies vertex i into vertex; throws if there is no such vertex.</summary>
		public void PopulateUIVertex(ref UIVertex vertex, int i)
		{
			vertex = m_Vertices[i];
		}

		/// <summary>Replaces vertex i; throws if there is no such vertex.</summary>
		public void SetUIVertex(UIVertex vertex, int i)
		{
			m_Vertices[i] = vertex;
		}

		public void AddVert(UIVertex v)
		{
			m_Vertices.Add(v);
		}

		public void AddVert(Vector3 position, Color32 color, Vector4 uv0)
		{
			UIVertex v = UIVertex.simpleVert;
			v.position = position;
			v.color = color;
			v.uv0 = uv0;
			m_Vertices.Add(v);
		}

		public void AddTriangle(int idx0, int idx1, int idx2)
		{
			m_Indices.Add(idx0);
			m_Indices.Add(idx1);
			m_Indices.Add(idx2);
		}

		/// <summary>Adds four corners (bottom-left, top-left, top-right, bottom-right) as two triangles.</summary>
		public void AddUIVertexQuad(UIVertex[] verts)
		{
			int start = m_Vertices.Count;
			for (int i = 0; i < 4; i++)
			{
				m_Vertices.Add(verts[i]);
			}
			AddTriangle(start, start + 1, start + 2);
			AddTriangle(start + 2, start + 3, start);
		}

		/// <summary>Fills the list with one vertex per triangle corner, three per triangle, in index order.</summary>
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			if (stream == null)
			{
				return;
			}
			stream.Clear();
			foreach (int index in m_Indices)
			{
				stream.Add(m_Vertices[index]);
			}
		}

		internal UIVertex[] Vertices => m_Vertices.ToArray();

		internal int[] Indices => m_Indices.ToArray();
	}
}
