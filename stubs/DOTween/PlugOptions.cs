// Stand-in for DOTween (DG.Tweening.Plugins.Options): the option structs of the tween plugins.
namespace DG.Tweening.Plugins.Options
{
	/// <summary>The axes that a Vector3 tween changes (DOMoveX changes only x).</summary>
	internal enum AxisConstraint
	{
		None,
		X,
		Y
	}

	public struct NoOptions
	{
	}

	public struct FloatOptions
	{
	}

	public struct VectorOptions
	{
		internal AxisConstraint axisConstraint;
	}

	public struct ColorOptions
	{
		/// <summary>Only the alpha changes (DOFade); the colour's other channels keep their current values.</summary>
		internal bool alphaOnly;
	}

	public struct QuaternionOptions
	{
		internal RotateMode rotateMode;
	}

	public struct PathOptions
	{
		internal PathMode mode;

		internal bool isLocal;

		/// <summary>0 for no look-at; otherwise how far ahead on the path (0 to 1) the target looks.</summary>
		internal float lookAhead;
	}
}
