/*
 * Holds a list of items keyed by name: adding an item whose name is already present raises that
 * entry's count, and otherwise a clone is stored at the front. Each stored entry is subscribed to
 * its CountChangedEvent, and CountChanged seeing a count of zero is the only path that takes an
 * entry out of the list, so Remove works by lowering counts. OnSave and OnLoad write and read the
 * same flat queue layout, and sourceList exposes the underlying observable list for views to bind
 * to.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class Inventory<T> : IEnumerable<T> where T : InventoryItemBase {

    public delegate void InventoryDlegate(T item);

    public InventoryDlegate ItemAddedEvent;
    public InventoryDlegate ItemRemovedEvent;

    /// <summary>
    /// Newest entries sit at index 0 because AddInternal inserts at the front.
    /// </summary>
    ObservableList<T> m_Items = new ObservableList<T>();

    #region IEnumarable implementation
    System.Collections.Generic.IEnumerator<T> System.Collections.Generic.IEnumerable<T>.GetEnumerator() {
        return m_Items.GetEnumerator();
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return m_Items.GetEnumerator();
    }
    #endregion

    public int Count {
        get {
            return m_Items.Count();
        }
    }

    /// <summary>
    /// Writes the entry count, then a name and count pair per entry; two entries with counts 3 and
    /// 1 enqueue five objects: 2, first name, 3, second name, 1.
    /// </summary>
    public void OnSave(Queue<object> data) {
        if (m_Items == null) {
            data.Enqueue(0);
            return;
        }
        data.Enqueue(m_Items.Count());
        foreach (var item in m_Items) {
            data.Enqueue(item.name);
            data.Enqueue(item.count);
        }
    }

    /// <summary>
    /// Reads back exactly the layout OnSave writes, so both must change together; entries are
    /// rebuilt by cloning the item found by name, and ItemAddedEvent is not raised.
    /// </summary>
    public void OnLoad(Queue<object> data) {
        Clear();
        int items_count = (int)(data.Dequeue());
        while (items_count-- > 0) {
            T item = (T)(InventoryItemBase.FindItem((string)(data.Dequeue())).Clone());
            item.count = (int)(data.Dequeue());
            AddInternal(item);
        }
    }

    public IObservableCollection<T> sourceList {
        get {
            return m_Items;
        }
    }

    public void Add(T[] _items) {
        foreach(T item in _items) {
            Add(item);
        }
    }

    /// <summary>
    /// Returns the entry held by the inventory, not the argument: on a name match the argument's
    /// count is added to the existing entry, otherwise a clone is stored. ItemAddedEvent fires in
    /// both cases.
    /// </summary>
    public T Add(T item) {
        if (item == null) {
            UnityEngine.Debug.LogError(string.Empty);
        }
        var entry = Find(item.name);
        if (entry != null) {
            entry.AddCount(item.count);
        } else {
            entry = (T)(item.Clone());
            AddInternal(entry);
        }
        if (ItemAddedEvent != null) {
            ItemAddedEvent(entry);
        }
        return entry;
    }

    /// <summary>
    /// Same as Add(T) but adds the given count instead; a new clone gets that count, and
    /// AddInternal turns a count of 0 into 1.
    /// </summary>
    public T Add(T item, int count) {
        var entry = Find(item.name);
        if (entry != null) {
            entry.AddCount(count);
        } else {
            entry = (T)(item.Clone());
            entry.count = count;
            AddInternal(entry);
        }
        if (ItemAddedEvent != null) {
            ItemAddedEvent(entry);
        }
        return entry;
    }

    public T Find(string id) {
        return m_Items.Find(i => i.name.Equals(id));
    }

    public T[] Remove(T[] items, bool invokeCallback = false) {
        var removedItems = new List<T>();
        foreach (var i in items) {
            removedItems.Add(Remove(i, invokeCallback));
        }
        return removedItems.ToArray();
    }

    /// <summary>
    /// Lowers the matched entry by its whole count, leaving removal from the list to CountChanged;
    /// returns null when the name is absent.
    /// </summary>
    public T Remove(T item, bool invokeCallback = false) {        
        var entry = Find(item.name);
        if (entry != null) {
            entry.RemCount(entry.count);
            if (invokeCallback && ItemRemovedEvent != null) {
                ItemRemovedEvent(entry);
            }
        }
        return entry;
    }

    public T Remove(T item, int count, bool invokeCallback = false) {
        var entry = Find(item.name);
        if (entry != null) {
            entry.RemCount(count);
            if (invokeCallback && ItemRemovedEvent != null) {
                ItemRemovedEvent(entry);
            }
        }
        return entry;
    }

    /// <summary>
    /// Unsubscribes first so the cleared entries no longer call back into this inventory.
    /// </summary>
    public void Clear() {
        foreach (var item in m_Items) {
            item.CountChangedEvent -= CountChanged;
        }
        m_Items.Clear();
    }

    public T this[int index] {
        get {
            return m_Items[index];
        }
        set {
            m_Items[index].CountChangedEvent -= CountChanged;
            m_Items[index] = value;
            value.CountChangedEvent += CountChanged;
        }
    }

    /// <summary>
    /// A count of 0 becomes 1 here, so entries added through this method never start at zero.
    /// </summary>
    private void AddInternal(T item) {
        if (item.count == 0) {
            item.count = 1;
        }
        m_Items.Insert(0, item);
        item.CountChangedEvent += CountChanged;
    }

    private void RemoveInternal(T item) {
        item.CountChangedEvent -= CountChanged;
        m_Items.Remove(item);
    }

    private void CountChanged(InventoryItemBase item) {
        if (item.count == 0) {
            RemoveInternal((T)item);
        }
    }
}
