/*
 * The base of every inventory item asset. It holds the name, description, icon and price, plus a
 * count that raises CountChangedEvent on every change. Subclasses supply the cloning, gift and
 * dossier behaviour, and FindItem looks up templates in the game settings.
 */
using System;
using UnityEngine;

public abstract class InventoryItemBase : BalanceObject
{
    public enum CurrencyInShop
    {
        Money,
        StatePoints,
    }

    public string Name;
    public string Description;
    public Sprite icon;
    public int Price;

    private int m_Count;

    public event Action<InventoryItemBase> CountChangedEvent;

    public int count
    {
        get { return m_Count; }
        // The event fires on every assignment, even one that sets the same value, and nothing
        // limits the range.
        set
        {
            m_Count = value;
            if (CountChangedEvent != null)
            {
                CountChangedEvent(this);
            }
        }
    }

    public void AddCount(int value)
    {
        // Both helpers go through the setter, so each one raises the event once.
        count += value;
    }

    public void RemCount(int value)
    {
        count -= value;
    }

    public abstract InventoryItemBase Clone();

    protected T Clone<T>() where T : InventoryItemBase
    {
        var item = CreateInstance<T>();
        item.name = name;
        item.Name = Name;
        item.icon = icon;
        item.Price = Price;
        // The count is copied through the field, so cloning raises no event. The new instance
        // starts with no subscribers.
        item.m_Count = m_Count;
        return item;
    }

    public abstract void Present(Npc npc);

    public abstract int GetPresentReaction(Npc npc);

    public virtual bool NeedForDossier(Npc[] npcs)
    {
        return false;
    }

    /// <summary>
    /// The template of that name among all the game's items.
    /// </summary>
    public static InventoryItemBase FindItem(string name)
    {
        // The lookup matches the asset name, not Name, and returns null when no item matches.
        return BalanceSingleton<GameSettings>.instance.GeneratedAllItems.Items.Find(i => i.name == name);
    }
}
