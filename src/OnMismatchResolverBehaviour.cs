/// <summary>
/// Conflicts found when the server refused an upload because another device saved in between:
/// the player always chooses.
/// </summary>
public class OnMismatchResolverBehaviour : BaseResolverBehaviour
{
    public override ResolveStatus GetResolvingStatus()
    {
        return ResolveStatus.ResolvingSavesOnMismatch;
    }

    public override AutoMergeBehaviour GetAutoMergeBehaviour()
    {
        return AutoMergeBehaviour.Disabled;
    }
}
