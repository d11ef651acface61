/// <summary>
/// Base for infinity levels popup handlers, with empty virtual hooks for init, level start and
/// progress updates.
/// </summary>
public abstract class UIInfinityLevelsEventItemHandler : UIEventHandler
{
    public virtual void OnInit(InfinityLevelsEventItem item) {}
    public virtual void OnStartLevel(InfinityLevelsEventItem item) {}
    public virtual void UpdateProgress(InfinityLevelsEventItem item) {}
}
