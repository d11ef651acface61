/*
 * Is told of a booster used through NoobHelp, with its type and count.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface INoobHelpHandler : IEventHandler
    {
        void NoobHelpBoosterUsed(BoosterType type, int count);
    }
}
