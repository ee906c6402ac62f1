using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Npc : MonoBehaviour
{
    public class NpcActions
    {
        public List<NPCAction> UsualActions = new List<NPCAction>();
    }

    public class NpcInterest
    {
        public List<NPCAction> Actions = new List<NPCAction>();
    }

    public class NpcData
    {
        public List<NpcInterest> Interests = new List<NpcInterest>();
    }

    public NpcActions ActionsList = new NpcActions();
    public NpcData Data = new NpcData();

    /// <summary>
    /// What the NPC bought from the player.
    /// </summary>
    public Inventory<InventoryItemBase> SaleItems = new Inventory<InventoryItemBase>();

    private readonly List<string> m_ReceivedItems = new List<string>();

    /// <summary>
    /// Takes one unit from the player's bag.
    /// </summary>
    public void PresentItem(InventoryItemBase item)
    {
        BehaviourSingleton<Player>.instance.inventory.Remove(item, 1);
        m_ReceivedItems.Add(item.name);
    }

    /// <summary>
    /// The items its actions use up that it has not received yet.
    /// </summary>
    public IEnumerable<InventoryItemBase> GetRequiredItems()
    {
        return ActionsList.UsualActions.Concat(Data.Interests.SelectMany(i => i.Actions))
            .Where(a => a.ExpendItems != null).SelectMany(a => a.ExpendItems)
            .Where(i => !m_ReceivedItems.Contains(i.name));
    }
}
