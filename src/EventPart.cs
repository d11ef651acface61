using System;
using Assets.Scripts.Cutscene;

/// <summary>
/// One piece of a special event's behaviour (its levels, currency, cutscenes, tournaments...).
/// The event passes its own lifecycle on to every part.
/// </summary>
[Serializable]
public abstract class EventPart : Node
{
    [NonSerialized] private SpecialEventItem m_EventItem;

    public SpecialEventItem EventItem
    {
        get { return m_EventItem; }
    }

    /// <summary>
    /// An event is available only while all its parts are.
    /// </summary>
    public virtual bool IsAvailable
    {
        get { return true; }
    }

    public void Init(SpecialEventItem eventItem)
    {
        m_EventItem = eventItem;
        OnInit();
    }

    /// <summary>
    /// Binds the part to its event without initialising it, so its state can be read or saved
    /// before Init.
    /// </summary>
    internal void SetEventItem(SpecialEventItem eventItem)
    {
        m_EventItem = eventItem;
    }

    public abstract void OnInit();

    public virtual void StartEvent()
    {
    }

    public virtual void UpdateEvent()
    {
    }

    public virtual void EndEvent()
    {
    }

    public virtual void Load(EventData.SEvent sEvent)
    {
    }

    public virtual void Save(EventData.SEvent sEvent)
    {
    }
}
