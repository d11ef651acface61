// Stand-in for TextMesh Pro's TMP_ColorGradient: a colour gradient asset for text.
using UnityEngine;

namespace TMPro
{
	public class TMP_ColorGradient : ScriptableObject
	{
	}
}
