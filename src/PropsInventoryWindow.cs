/*
 * Shows the contents of one SearchableProps next to the player inventory and takes items dropped
 * onto it, one unit at a time. Show opens InventoryWindow in its side-by-side mode, registers
 * itself as the current props window, binds list and description to the props inventory and plays
 * the show animation. While active, the window follows that inventory's changes to refresh the
 * Take All button. Close reverses the opening, and the object is deactivated only once the hide
 * animation reports OnHidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

public class PropsInventoryWindow : InventoryDropHandler {

    public ListView m_ItemsList;
    public Outline m_SelectEffect;
    public Text m_Title;
    public PropsItemDescription m_Description;
    public GameObject tutorial_Step;
    public ToggleAnimationController m_AnimationController;

    private bool tutorialStarted = false;

    private SearchableProps m_Props;
    
    /// <summary>
    /// Roomers of the apartment the props belong to, or null when there is none.
    /// </summary>
    public Npc[] npcs {
        get {
            return m_Props.Apartment != null ? m_Props.Apartment.roomers : null;
        }
    }

    void Awake() {
        m_AnimationController.OnHidden += OnHidden;
    }

    public void StartTutorial(bool _activate)
    {
        tutorialStarted = _activate;
    }
    
    public void Show(SearchableProps props) {
        m_ItemsList.Clear();
        InventoryWindow.instance.ShowWithAnotherWindow();
        InventoryWindow.instance.CurrentPropsWindow = this;
        // Already open: OnEnable won't run again, so move the Take All follower to the new list here.
        if (gameObject.activeSelf) {
            m_Props.Inventory.sourceList.ChangedEvent -= UpdateTakeAllButton;
            props.Inventory.sourceList.ChangedEvent += UpdateTakeAllButton;
        }
        // Assigned before SetActive below so that OnEnable, on a first opening, subscribes to the
        // new props inventory.
        m_Props = props;
        if (tutorial_Step != null)
        {
            if(props.Inventory.Count() > 0)
            {
                tutorial_Step.SetActive(tutorialStarted);
            }
            else
            {
                tutorial_Step.SetActive(false);
            }
        }
        gameObject.SetActive(true);
        GetComponent<CloseableWindow>().AddToStack();
        m_ItemsList.SetDataSource<PropsInventoryItemView, InventoryItemBase>(props.Inventory.sourceList, (inventoryItemView, inventoryItem) => {
            inventoryItemView.Init(inventoryItem);            
        });
        m_Description.Init(props.Inventory.sourceList);
        m_Title.text = props.GetName();
        m_AnimationController.Show(true);
    }

    public void TakeAll() {
        // Works on a copy because each drop can empty an entry and remove it from the source list;
        // the inner loop depends on InventoryWindow.DropItem lowering item.count.
        var items = m_Props.Inventory.sourceList.ToList();
        items.Modify(item => {
            while(item.count > 0)
                InventoryWindow.instance.DropItem(item);
        });
        m_Description.UpdateTakeAllButton();
    }

    void OnEnable() {
        m_Props.Inventory.sourceList.ChangedEvent += UpdateTakeAllButton;
    }

    /// <summary>
    /// Pairs with OnEnable, so a hidden window stops following the inventory.
    /// </summary>
    void OnDisable() {
        m_Props.Inventory.sourceList.ChangedEvent -= UpdateTakeAllButton;
        m_ItemsList.Clear();
    }

    void UpdateTakeAllButton(ObservableCollectionEvent op, object[] items) {
        m_Description.UpdateTakeAllButton();
    }

    public void Close() {
        // Does nothing when already hidden or hiding, since IsVisible reads the animator's
        // "visible" flag.
        if (gameObject.activeSelf && m_AnimationController.IsVisible()) {
            m_Description.gameObject.SetActive(false);
            InventoryWindow.instance.Show(false);
            InventoryWindow.instance.CurrentPropsWindow = null;
            GetComponent<CloseableWindow>().RemoveFromStack();
            m_AnimationController.Show(false);
        }
    }

    /// <summary>
    /// Moves one unit from the dragged item to the props inventory, which stores a clone with count
    /// 1 when it has no entry of that name.
    /// </summary>
    public void DropItem(InventoryItemBase item) {
        item.RemCount(1);
        m_Props.Inventory.Add(item, 1);

        // quest  "движение предметов"
        QuestManager.instance.InvokeCondition<TakeObjectCondition>(new object[] { item, 1 });

        m_Description.UpdateTakeAllButton();
    }

    protected override void OnDrop(InventoryItemBase item) {
        DropItem(item);
    }

    protected override bool CanDrop(InventoryItemBase item) {
        // False only for a null item, as every non-null argument is an InventoryItemBase.
        if (item is InventoryItemBase) {
            return true;
        }
        return false;
    }

    protected override void OnDragEnter() {
        var items = GetComponentsInChildren<PropsInventoryItemView>();
        if (items.Count(i => i.item == draggingItem) == 0) {
            m_SelectEffect.enabled = true;
        }
    }

    protected override void OnDragExit() {
        m_SelectEffect.enabled = false;
    }

    void OnHidden() {
        gameObject.SetActive(false);
    }
}
