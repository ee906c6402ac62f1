using System.Collections.Generic;
using System.Linq;

public class Player : BehaviourSingleton<Player>, SaveLoadHandler
{
    public Inventory<InventoryItemBase> inventory = new Inventory<InventoryItemBase>();

    /// <summary>
    /// Moves one unit of the item's stack into the bag.
    /// </summary>
    public void TakeItem(InventoryItemBase item)
    {
        item.RemCount(1);
        inventory.Add(item, 1);
    }

    /// <summary>
    /// Taking is theft when the item lies in the open container of an apartment with residents.
    /// </summary>
    public bool IsItemStolen(InventoryItemBase item)
    {
        var window = InventoryWindow.instance.CurrentPropsWindow;
        return !CanTakeAll() && window.m_Description.ItemsList.Contains(item);
    }

    /// <summary>
    /// True unless the open container belongs to residents.
    /// </summary>
    public bool CanTakeAll()
    {
        var window = InventoryWindow.instance.CurrentPropsWindow;
        return window == null || window.npcs == null || window.npcs.Length == 0;
    }

    void SaveLoadHandler.OnSave(Queue<object> data)
    {
        inventory.OnSave(data);
    }

    void SaveLoadHandler.OnLoad(Queue<object> data)
    {
        inventory.OnLoad(data);
    }

    string SaveLoadHandler.HandlerID()
    {
        return SaveLoadManager.GetUID(gameObject);
    }
}
