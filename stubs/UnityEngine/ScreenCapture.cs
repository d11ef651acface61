// Stand-in for Unity's ScreenCapture: the stand-in draws no frames, so there is no screen image to save.
namespace UnityEngine
{
	public static class ScreenCapture
	{
		/// <summary>Unity saves the next rendered frame as a PNG; no frame is rendered here, so no file is written.</summary>
		public static void CaptureScreenshot(string filename)
		{
		}
	}
}
