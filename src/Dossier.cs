using System.Collections.Generic;

public class Dossier : BehaviourSingleton<Dossier>
{
    private readonly Dictionary<Npc, NpcDossier> m_Dossiers = new Dictionary<Npc, NpcDossier>();

    public NpcDossier GetDossier(Npc npc)
    {
        NpcDossier dossier;
        if (!m_Dossiers.TryGetValue(npc, out dossier))
        {
            dossier = new NpcDossier(npc);
            m_Dossiers.Add(npc, dossier);
        }
        return dossier;
    }

    /// <summary>
    /// Records the item when it is a clue this npc's dossier still lacks, and pays the info
    /// reward.
    /// </summary>
    public bool AddItem(Npc npc, InventoryItemBase item)
    {
        if (!item.NeedForDossier(new[] { npc }))
        {
            return false;
        }
        GetDossier(npc).Add(item);
        BehaviourSingleton<Funds>.instance.AddDossierSP(BalanceSingleton<GameSettings>.instance.InfoReward);
        return true;
    }
}
