/*
 * Receives a call without arguments when the reward is skipped.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface ISkipRewardEventHandler : IEventHandler
    {
        void OnSkipReward();
    }
}
