/*
 * Tracker event that is ready only when CyleTraController's login count exactly equals the logins
 * field.
 */
namespace CyleTra
{
    using Assets.Scripts.Cutscene;

    public class TrackerFacebookLoginEvent : TrackerEvent
    {
        public int logins;

        public override bool IsReady()
        {
            return MonoSingleton<CyleTraController>.Instance.logins == this.logins;
        }
    }
}
