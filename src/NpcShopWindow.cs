using UnityEngine;

/// <summary>
/// Selling to an NPC: the bag opens with prices on its rows.
/// </summary>
public class NpcShopWindow : MonoBehaviour
{
    public Npc npc;

    public void Show(Npc shopNpc)
    {
        npc = shopNpc;
        gameObject.SetActive(true);
        InventoryWindow.instance.Show(true);
        InventoryWindow.instance.ShowPrice();
        GetComponent<CloseableWindow>().AddToStack();
    }

    public void Close()
    {
        InventoryWindow.instance.HidePrice();
        InventoryWindow.instance.Show(false);
        GetComponent<CloseableWindow>().RemoveFromStack();
        gameObject.SetActive(false);
    }
}
