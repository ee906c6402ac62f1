/*
 * Singleton panel listing the player's inventory, opened alone or beside a props window, and a
 * drop target that moves dragged items to the player. Show binds the list to the inventory on
 * first use, pauses time while open and drives the animator flags "visible" and
 * "visible_with_another". It pushes onto or pops off the closeable-window stack only on a real
 * change between shown and hidden.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using System;

public class InventoryWindow : InventoryDropHandler {

    public static InventoryWindow instance { get; private set; }

    public Transform FlyTarget;
    public Animator m_Animator;
    public ListView m_ItemsList;
    public Outline m_SelectEffect;
    public Button m_CloseButton;
    public ItemDescription Description;
    public Animator m_OpenButtonAnimator;

    public PropsInventoryWindow CurrentPropsWindow { get; set; }

    private bool m_Initiated;
    public GameObject m_Blackout;


    void Awake() {
        instance = this;        
    }

    public void Show(bool show) {
        Show(show, false);
    }

    void Show(bool show, bool with_another) {
        Description.gameObject.SetActive(false);
        if (!m_Initiated) {
            // Bound lazily on the first Show, once only, so every later Show reuses the same list
            // binding.
            m_ItemsList.SetDataSource<InventoryItemView, InventoryItemBase>(Player.instance.inventory.sourceList, (inventoryItemView, inventoryItem) => inventoryItemView.Init(inventoryItem));
            m_Initiated = true;
        }
        m_Blackout.SetActive(show);
        TimeManager.instance.Pause(show);
        SceneGui.instance.DisableInventoryToggles();
        EventSystem.current.SetSelectedGameObject(null);
        // Either flag counts as open, so repeated Show calls don't add the window to the stack
        // twice.
        bool is_already_visible = m_Animator.GetBool("visible") || m_Animator.GetBool("visible_with_another");
        if (show && !is_already_visible)
        {
            GetComponent<CloseableWindow>().AddToStack();
            m_CloseButton.gameObject.SetActive(true);
            m_Animator.SetBool(with_another ? "visible_with_another" : "visible", show);
        }
        else if (!show && is_already_visible)
        {
            GetComponent<CloseableWindow>().RemoveFromStack();
            m_Animator.SetBool("visible", show);
            m_Animator.SetBool("visible_with_another", show);
        }
        m_OpenButtonAnimator.SetBool("visible", !show);
    }

    /// <summary>
    /// The close button is hidden because PropsInventoryWindow.Close hides this window in turn.
    /// </summary>
    public void ShowWithAnotherWindow() {
        Show(true, true);
        m_CloseButton.gameObject.SetActive(false);
    }

    public InventoryItemView[] InventoryItems {
        get {
            return GetComponentsInChildren<InventoryItemView>();
        }
    }

    public void ShowPrice()
    {
        foreach (var view in InventoryItems) {
            view.ShowPrice(true);
        }
    }

    public void HidePrice()
    {
        foreach (var view in InventoryItems) {
            view.ShowPrice(false);
        }
    }

    public void DropItem(InventoryItemBase item) {
        // Passes -1 to the quest condition where PropsInventoryWindow.DropItem passes 1 for the
        // opposite move.
        Player.instance.TakeItem(item);

        // quest  "движение предметов"
        QuestManager.instance.InvokeCondition<TakeObjectCondition>(new object[] { item, -1 });
    }

    protected override void OnDrop(InventoryItemBase item) {
        DropItem(item);
    }

    protected override bool CanDrop(InventoryItemBase item) {
        return true;
    }

    /// <summary>
    /// Highlights only when the dragged item is not one of this window's own rows, so dragging
    /// within the list shows no drop outline.
    /// </summary>
    protected override void OnDragEnter() {
        var items = GetComponentsInChildren<InventoryItemView>();
        if (items.Count(i => i.item == draggingItem) == 0) {
            m_SelectEffect.enabled = true;
        }
    }

    protected override void OnDragExit() {
        m_SelectEffect.enabled = false;
    }
}
