/*
 * A sequence that reports each change through ChangedEvent.
 */
using System;
using System.Collections.Generic;

public interface IObservableCollection<T> : IEnumerable<T>
{
    event Action<ObservableCollectionEvent, object[]> ChangedEvent;
}
