/// <summary>
/// How SavesConflictResolver treats one kind of conflict.
/// </summary>
public abstract class BaseResolverBehaviour
{
    public abstract ResolveStatus GetResolvingStatus();

    public abstract AutoMergeBehaviour GetAutoMergeBehaviour();
}
