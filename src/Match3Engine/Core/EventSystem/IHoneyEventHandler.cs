/*
 * Is told when a honey layer is destroyed, with the kind of hit.
 */
using Match3Engine.Abilities;
using Match3Engine.Core.Ability.Interact;

namespace Match3Engine.Core.EventSystem
{
    public interface IHoneyEventHandler : IEventHandler
    {
        void OnHoneyDestroy(HoneyAbility target, Explosion type);
    }
}
