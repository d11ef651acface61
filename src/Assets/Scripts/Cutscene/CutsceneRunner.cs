namespace Assets.Scripts.Cutscene
{
    public static class CutsceneRunner
    {
        /// <summary>
        /// The dialogue window state in which the cutscene view has finished opening and idles
        /// until the cutscene's next line.
        /// </summary>
        public const UIBaseWindow.WindowState INACTIVE = UIBaseWindow.WindowState.Opened;
    }
}
