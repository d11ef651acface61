/// <summary>
/// Conflicts found at login: saves with the same level and coins are simply kept.
/// </summary>
public class OnStartResolverBehaviour : BaseResolverBehaviour
{
    public override ResolveStatus GetResolvingStatus()
    {
        return ResolveStatus.ResolvingSaves;
    }

    public override AutoMergeBehaviour GetAutoMergeBehaviour()
    {
        return AutoMergeBehaviour.Enabled;
    }
}
