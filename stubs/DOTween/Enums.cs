// Stand-in for DOTween (DG.Tweening): the Ease, PathType, PathMode and RotateMode enums, with DOTween's numeric values.
namespace DG.Tweening
{
	/// <summary>The ease curves that the game names, plus OutQuad, DOTween's default ease for tweeners.</summary>
	public enum Ease
	{
		Linear = 1,
		InQuad = 5,
		OutQuad = 6,
		OutExpo = 18,
		OutCirc = 21
	}

	public enum PathType
	{
		Linear = 0,
		CatmullRom = 1
	}

	public enum PathMode
	{
		Full3D = 1,
		TopDown2D = 2
	}

	/// <summary>Fast: every Euler axis turns the short way (never more than 180 degrees).</summary>
	public enum RotateMode
	{
		Fast = 0
	}
}
