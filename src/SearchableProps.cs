/*
 * A clickable container whose contents live in an Inventory built in Awake from the m_Items array.
 * A click opens m_Window on it. The inventory is saved and restored through the SaveLoadHandler
 * queue, under the id of the GameObject's UniqueId.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A container the player can search; a click opens its window.
/// </summary>
public class SearchableProps : MonoBehaviour, SaveLoadHandler
{
    public InventoryItemBase[] m_Items;
    public Apartment Apartment;
    public PropsInventoryWindow m_Window;

    public Inventory<InventoryItemBase> Inventory { get; private set; }

    void Awake()
    {
        Inventory = new Inventory<InventoryItemBase>();
        Inventory.Add(m_Items);
    }

    public string GetName()
    {
        return LC.T(name);
    }

    void OnMouseUpAsButton()
    {
        m_Window.Show(this);
    }

    void SaveLoadHandler.OnSave(Queue<object> data)
    {
        Inventory.OnSave(data);
    }

    void SaveLoadHandler.OnLoad(Queue<object> data)
    {
        Inventory.OnLoad(data);
    }

    string SaveLoadHandler.HandlerID()
    {
        return SaveLoadManager.GetUID(gameObject);
    }
}
