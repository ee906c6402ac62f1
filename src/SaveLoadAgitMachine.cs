/*
 * Saves and restores the enabled state of a props object, an NPC and their two colliders as four
 * booleans, written and read in the same order.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UniqueId))]
public class SaveLoadAgitMachine : MonoBehaviour, SaveLoadHandler
{
    public SearchableProps Props;
    public BoxCollider PropsCollider;
    public Npc Npc;
    public BoxCollider NpcCollider;

    void SaveLoadHandler.OnLoad(Queue<object> data)
    {
        // Reads only when Npc is assigned and more than three entries are queued; otherwise the
        // queue is left untouched, matching OnSave, which writes nothing without Npc.
        if (Npc && data.Count > 3)
        {
            Props.enabled = (bool) data.Dequeue();
            PropsCollider.enabled = (bool) data.Dequeue();
            Npc.enabled = (bool) data.Dequeue();
            NpcCollider.enabled = (bool) data.Dequeue();
        }
    }

    void SaveLoadHandler.OnSave(Queue<object> data)
    {
        if (Npc)
        {
            data.Enqueue(Props.enabled);
            data.Enqueue(PropsCollider.enabled);
            data.Enqueue(Npc.enabled);
            data.Enqueue(NpcCollider.enabled);
        }
    }

    string SaveLoadHandler.HandlerID()
    {
        return SaveLoadManager.GetUID(gameObject);
    }
}
