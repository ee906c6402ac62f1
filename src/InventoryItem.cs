/*
 * Adds an info flag and text to the base item and copies them in Clone. GetPresentReaction rates
 * how an NPC reacts to being shown the item: 0 when none of the NPC's usual or interest actions
 * expends an item of this name, 1 when one does, and 2 when one does and the NPC's required items
 * don't include it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class InventoryItem : InventoryItemBase {
    public bool Info;
    public string InfoText;

    public override InventoryItemBase Clone() {
        var inventoryItem = this.Clone<InventoryItem>();
        inventoryItem.Description = Description;
        inventoryItem.Info = Info;
        inventoryItem.InfoText = InfoText;
        return inventoryItem;
    }

    public override void Present(Npc npc) {
        npc.PresentItem(this);
    }

    public override int GetPresentReaction(Npc npc) {
        int result = 0;
        // check expend items in NPC's actions
        var actions = new List<NPCAction>();
        actions.AddRange(npc.ActionsList.UsualActions);
        foreach (var i in npc.Data.Interests) {
            actions.AddRange(i.Actions);
        }

        foreach (var a in actions) {
            if (a.ExpendItems != null && a.ExpendItems.Count(i => i.name.Equals(name)) > 0) {
                result = 1;
                break;
            }
        }
        if (result == 1 && npc.GetRequiredItems().Count(i => i.name.Equals(name)) == 0) {
            result = 2;
        }
        return result;
    }

    /// <summary>
    /// True when the base rule holds, or when for some NPC the item matches an interest (only with
    /// Info set) or is forbidden, and that NPC's dossier holds it neither as an interest nor as an
    /// item.
    /// </summary>
    public override bool NeedForDossier(Npc[] npcs) {
        return base.NeedForDossier(npcs) ||
            npcs.Any(npc => (Info && NpcDossier.CheckInterests(npc, this) != null || BehaviourSingleton<Directives>.instance.IsItemForbidden(this)) &&
                !BehaviourSingleton<Dossier>.instance.GetDossier(npc).IsInterestInDossierAlready(this) &&
                !BehaviourSingleton<Dossier>.instance.GetDossier(npc).HasItem(this));
    }
}
