using System;
using System.Collections;
using Match3Engine;

/// <summary>
/// A level goal: Need items with id TargetId. Collected counts the items that have arrived;
/// OnUpdate follows every change of it and OnComplete tells when the goal is met.
/// </summary>
public abstract class CollectingTask : IDisposable
{
    public event Action<CollectingTask> OnUpdate;
    public event Action<CollectingTask> OnComplete;

    private int _collected;
    private bool _disposed;

    protected CollectingTask(int targetId, int need)
    {
        TargetId = targetId;
        Need = need;
    }

    public int TargetId { get; private set; }

    public int Need { get; set; }

    public int Collected
    {
        get { return _collected; }
        protected set
        {
            _collected = value;
            if (OnUpdate != null)
            {
                OnUpdate(this);
            }
        }
    }

    /// <summary>
    /// Main goals show on the goal panel and decide the level; others only follow their items.
    /// </summary>
    public virtual bool Main
    {
        get { return true; }
    }

    public virtual bool IsNeedToComplete
    {
        get { return true; }
    }

    /// <summary>
    /// No more items are wanted, though some may still be on their way.
    /// </summary>
    public virtual bool Complete
    {
        get { return Need <= Collected; }
    }

    /// <summary>
    /// Every wanted item has arrived.
    /// </summary>
    public virtual bool CompleteProcces
    {
        get { return Need <= Collected; }
    }

    public IEnumerator CollectAction(CollectItemData data)
    {
        return DoCollectAction(data);
    }

    /// <summary>
    /// A chip the goal still wants may not be swapped for something else.
    /// </summary>
    public virtual bool CanReplace(int id)
    {
        return id != TargetId || Complete;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected abstract IEnumerator DoCollectAction(CollectItemData data);

    protected void CompleteEventInvoke()
    {
        if (OnComplete != null)
        {
            OnComplete(this);
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                OnUpdate = null;
                OnComplete = null;
            }
            _disposed = true;
        }
    }
}
