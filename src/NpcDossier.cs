/*
 * Records, by name, the items found for one Npc, and for each item the Npc interest whose actions
 * use it up. Callers can then ask whether an item, or the interest it points to, is already on
 * record.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The clues gathered on one resident.
/// </summary>
public class NpcDossier
{
    private readonly Npc m_Npc;
    private readonly List<string> m_Items = new List<string>();
    private readonly List<Npc.NpcInterest> m_Interests = new List<Npc.NpcInterest>();

    public NpcDossier(Npc npc)
    {
        m_Npc = npc;
    }

    public IEnumerable<string> items { get { return m_Items; } }

    /// <summary>
    /// The npc's first interest with an action that uses up the item, else null.
    /// </summary>
    public static Npc.NpcInterest CheckInterests(Npc npc, InventoryItemBase item)
    {
        // Items match by name, so another instance with the same name counts too. Actions whose
        // ExpendItems is null are skipped.
        return npc.Data.Interests.FirstOrDefault(interest => interest.Actions.Any(a => a.ExpendItems != null && a.ExpendItems.Any(i => i.name == item.name)));
    }

    public bool IsInterestInDossierAlready(InventoryItemBase item)
    {
        var interest = CheckInterests(m_Npc, item);
        return interest != null && m_Interests.Contains(interest);
    }

    public bool HasItem(InventoryItemBase item)
    {
        return m_Items.Contains(item.name);
    }

    public void Add(InventoryItemBase item)
    {
        m_Items.Add(item.name);
        var interest = CheckInterests(m_Npc, item);
        if (interest != null)
        {
            // Duplicates are not checked: adding two items of one interest lists that interest
            // twice.
            m_Interests.Add(interest);
        }
    }
}
