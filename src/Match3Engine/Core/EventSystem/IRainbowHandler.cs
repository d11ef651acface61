namespace Match3Engine.Core.EventSystem
{
    public interface IRainbowHandler : IEventHandler
    {
        /// <summary>
        /// A rainbow fired on the board; isMix is true when it was combined with another power-up.
        /// </summary>
        void OnRainbow(bool isMix, Slot slot);

        /// <summary>
        /// A rainbow paid out without firing, when the end-of-level conversion is skipped.
        /// </summary>
        void OnRainbow();
    }
}
