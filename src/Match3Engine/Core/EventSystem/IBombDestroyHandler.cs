using Match3Engine.Explosions;

namespace Match3Engine.Core.EventSystem
{
    public interface IBombDestroyHandler : IEventHandler
    {
        void OnBomb(int radius, IExplosion explosion, Slot slot);

        /// <summary>
        /// A bomb paid out without exploding on the board, when the end-of-level conversion is
        /// skipped.
        /// </summary>
        void OnBomb(int radius);
    }
}
