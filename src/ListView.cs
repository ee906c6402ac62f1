/*
 * Keeps one row per item of an observable source. Each change triggers a full diff instead of
 * applying the change it describes. Clear both stops following the source and destroys the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A row per item of a source list, made from the prefab under the content, kept in step with the
/// list.
/// </summary>
public class ListView : MonoBehaviour
{
    public GameObject m_Prefab;
    public Transform m_Content;

    /// <summary>
    /// Rows are keyed by the item object itself.
    /// </summary>
    private readonly Dictionary<object, GameObject> m_Rows = new Dictionary<object, GameObject>();
    private Action m_StopFollowing;

    public void SetDataSource<TView, TItem>(IObservableCollection<TItem> source, Action<TView, TItem> init) where TItem : UnityEngine.Object
    {
        // Calling Clear first means a new source replaces the old subscription and rows instead of
        // adding to them.
        Clear();
        Action<ObservableCollectionEvent, object[]> follow = (change, items) =>
        {
            // The change kind and the arguments are ignored. Rows for items that have left the
            // source are destroyed, then rows are added for new items in source order.
            foreach (var row in m_Rows.Where(r => !source.Contains((TItem)r.Key)).ToList())
            {
                Destroy(row.Value);
                m_Rows.Remove(row.Key);
            }
            foreach (var item in source.Where(i => !m_Rows.ContainsKey(i)).ToList())
            {
                // The prefab is inactive, so init runs before the clone's Awake. Activating the
                // row afterwards starts it up with its item already set.
                var row = Instantiate(m_Prefab, m_Content);
                row.name = item.name;
                init(row.GetComponent<TView>(), item);
                row.SetActive(true);
                m_Rows.Add(item, row);
            }
        };
        source.ChangedEvent += follow;
        m_StopFollowing = () => source.ChangedEvent -= follow;
        // The first call fills the list with the current items.
        follow(ObservableCollectionEvent.Replace, null);
    }

    public void Clear()
    {
        // Unsubscribing first keeps later source changes from recreating rows after the clear.
        if (m_StopFollowing != null)
        {
            m_StopFollowing();
            m_StopFollowing = null;
        }
        foreach (var row in m_Rows.Values)
        {
            Destroy(row);
        }
        m_Rows.Clear();
    }
}
