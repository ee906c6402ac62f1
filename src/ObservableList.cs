/*
 * Wraps a List<T> and reports each change through ChangedEvent, with its kind and the touched
 * items as an object array. Add goes through Insert at the end, so both report Add. The indexer
 * setter reports Replace with only the new value.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A list that raises ChangedEvent with the items each change touches.
/// </summary>
public class ObservableList<T> : IObservableCollection<T>
{
    private readonly List<T> m_Items = new List<T>();

    public event Action<ObservableCollectionEvent, object[]> ChangedEvent;

    public T this[int index]
    {
        get { return m_Items[index]; }
        set
        {
            m_Items[index] = value;
            Changed(ObservableCollectionEvent.Replace, value);
        }
    }

    public void Add(T item)
    {
        Insert(m_Items.Count, item);
    }

    public void Insert(int index, T item)
    {
        m_Items.Insert(index, item);
        Changed(ObservableCollectionEvent.Add, item);
    }

    public bool Remove(T item)
    {
        // Removing an item that is not there returns false and raises nothing.
        if (!m_Items.Remove(item))
        {
            return false;
        }
        Changed(ObservableCollectionEvent.Remove, item);
        return true;
    }

    public void Clear()
    {
        // The items are copied before clearing, so listeners get every removed item. An empty list
        // still raises Clear with an empty array.
        var items = m_Items.ToArray();
        m_Items.Clear();
        if (ChangedEvent != null)
        {
            ChangedEvent(ObservableCollectionEvent.Clear, Array.ConvertAll(items, i => (object)i));
        }
    }

    public T Find(Predicate<T> match)
    {
        return m_Items.Find(match);
    }

    public IEnumerator<T> GetEnumerator()
    {
        return m_Items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private void Changed(ObservableCollectionEvent change, T item)
    {
        if (ChangedEvent != null)
        {
            // A single-item change always sends a one-element array.
            ChangedEvent(change, new object[] { item });
        }
    }
}
