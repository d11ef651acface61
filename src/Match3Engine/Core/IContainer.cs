using System;

namespace Match3Engine.Core
{
    /// <summary>
    /// Holds at most one item, put in with Insert and taken out with Extract.
    /// </summary>
    public interface IContainer<T>
    {
        event Action<T> OnInsertEvent;
        event Action<T> OnExtractEvent;

        T Content { get; }

        void Insert(T content);

        T Extract();
    }
}
