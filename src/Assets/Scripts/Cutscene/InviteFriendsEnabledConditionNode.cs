/*
 * Condition that is true when the invite-friends switch in game settings equals
 * EnableInviteFriends. The setting is read again on every Update.
 */
namespace Assets.Scripts.Cutscene
{
    public class InviteFriendsEnabledConditionNode : ConditionNode
    {
        public bool EnableInviteFriends;
        
        public override void Update()
        {
            _state = ResourceManager.GetGameSettings().inviteFriendsSettings.enableInviteFriends == EnableInviteFriends;
        }
    }
}
