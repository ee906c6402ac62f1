/*
 * Shows one player inventory item as a selectable row with icon, name, count and sale price, and
 * sells one unit to the open shop NPC when the buy button is pressed. Init must run first: it
 * binds the item, takes the description panel from the parent InventoryWindow and subscribes to
 * published directives so that a newly forbidden item is repriced. Update refreshes the count
 * every frame rather than through events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class InventoryItemView : MonoBehaviour, IPulseImage {

    public Text m_CountText;
    public GameObject m_CountImage;
    
    public Text m_NameText;
    public GameObject m_BuyButton;
    public GameObject m_PriceContainer;
    public Text[] PriceText;

    public NpcShopWindow ShopWindow;

    /// <summary>
    /// Image to set in toggle pulse scale animation
    /// </summary>
    public Image m_ToggleImage;

    public Toggle m_SelectButton;

    public Image m_Image;
    private ItemDescription m_Description;
    private bool m_Selected;
    /// <summary>
    /// Price last computed by UpdatePrice; OnBuyClick pays this amount.
    /// </summary>
    private int m_Price;

    public InventoryItemBase item { get; protected set; }


    void Start() { 
    }

    public void Init(InventoryItemBase item) {
        this.item = item;
        UpdateState();
        var inventoryWindow = GetComponentInParent<InventoryWindow>();
        m_Description = inventoryWindow.Description;
        m_SelectButton.group = SceneGui.instance.GetComponent<ToggleGroup>();

        UpdatePrice();

        // subscribe to directives change, once however often the row is re-initialised
        BehaviourSingleton<Directives>.instance.publishedDirectives.ChangedEvent -= OnNewDirectivePublished;
        BehaviourSingleton<Directives>.instance.publishedDirectives.ChangedEvent += OnNewDirectivePublished;
    }

    void OnDestroy() {
        // The singleton may already be destroyed during teardown, so the unsubscribe runs only
        // while it still exists.
        if (BehaviourSingleton<Directives>.instance) {
            BehaviourSingleton<Directives>.instance.publishedDirectives.ChangedEvent -= OnNewDirectivePublished;
        }
    }

    /// <summary>
    /// Sells one unit. The last unit is removed from the player inventory and the description panel
    /// closed; otherwise the count drops by one. The shop NPC's SaleItems gets one unit, cloned
    /// when it has no entry of that name.
    /// </summary>
    public void OnBuyClick()
    {
        if (item.count > 1)
        {
            item.count--;
        }
        else
        {
            BehaviourSingleton<Player>.instance.inventory.Remove(item);
            m_Description.Show(null, false);
        }

        BehaviourSingleton<Funds>.instance.AddNpcSaleMoney(m_Price);

        ShopWindow.npc.SaleItems.Add(item, 1);
    }

    public void UpdateState() {
        m_Image.sprite = item.icon;
        m_CountText.text = item.count.ToString();
        m_CountImage.SetActive(item.count > 1);
        m_NameText.text = item.Name;
        if (m_ToggleImage != null) {
            m_ToggleImage.sprite = m_Image.sprite;
        }
    }

    // Called from Editor
    public void OnClick(bool select) {
        m_Description.Show(select ? this : null, false);
        if (select && m_Selected) {
            SceneGui.instance.DisableInventoryToggles();
            m_Description.Show(null, false);
            m_Selected = false;
        } else {
            m_Selected = select;
        }
    }

    /// <summary>
    /// Hover shows a brief preview only while no row is pinned by selection.
    /// </summary>
    public void OnPointerEnter() {
        if (!m_Description.HasSelectedItem()) {
            m_Description.Show(this, true);
        }
    }

    public void OnPointerExit() {
        if (!m_Description.HasSelectedItem()) {
            m_Description.Show(null, false);
        }
    }
    
    public MonoBehaviour GetObject() {
        return this;
    }

    public Image GetImage() {
        return m_Image;
    }

    public void UpdatePrice() {
        UpdatePrice(BehaviourSingleton<Directives>.instance.IsItemForbidden(item));
    }

    /// <summary>
    /// Reacts only to added directives and only ever switches to the forbidden price; it does not
    /// restore the normal price.
    /// </summary>
    void OnNewDirectivePublished(ObservableCollectionEvent _event, object[] _objects)
    {
        if (_event == ObservableCollectionEvent.Add)
        {
            foreach (var o in _objects)
            {
                var directive = o as Directive;
                
                foreach (var obj in directive.ForbiddenObjects)
                {
                    if (obj.Object.name.Equals(item.name))
                    {
                        UpdatePrice(true);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The price is truncated to int after scaling: a base price of 7 with a coefficient of 1.5
    /// gives 10.5, which is shown and charged as 10.
    /// </summary>
    private void UpdatePrice(bool _item_forbidden)
    {
        var price_coef = _item_forbidden ? BalanceSingleton<GameSettings>.instance.ForbiddenPriceCoefPlayer : 1f;

        m_Price = (int)(item.Price * price_coef);
        foreach (Text text in PriceText)
        {
            text.text = m_Price.ToString();
        }

    }

    void Update()
    {
        m_CountText.text = item.count.ToString();
        m_CountImage.SetActive(item.count > 1);
    }

    public void ShowPrice(bool show)
    {
        m_PriceContainer.SetActive(show);
        m_BuyButton.SetActive(show);
    }
}
