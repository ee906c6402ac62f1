/*
 * Shows one item of a searched props container as a toggle row. Init must run first, taking the
 * description panel and the apartment's NPCs from the parent PropsInventoryWindow. An exclamation
 * mark appears when the item is needed for any of those NPCs' dossiers, and Update keeps the count
 * in step every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class PropsInventoryItemView : MonoBehaviour {

    public Text m_CountText;
    public GameObject m_CountImage;

    public Text m_NameText;

    public Toggle m_Toggle;
    public GameObject m_Exclamation;
    public Image[] m_Images;

    private PropsItemDescription m_Description;
    private Npc[] m_Npcs;
    private bool m_Selected;

    public InventoryItemBase item { get; private set; } 

    void Start() {
    }

    public void Init(InventoryItemBase item) {
        this.item = item;
        var inventoryWindow = GetComponentInParent<PropsInventoryWindow>();
        m_Description = inventoryWindow.m_Description;
        m_Npcs = inventoryWindow.npcs;
        m_Toggle.group = SceneGui.instance.GetComponent<ToggleGroup>();
        
        UpdateState();        
    }

    public void UpdateState() {
        foreach (var image in m_Images) {
            image.sprite = item.icon;
        }

        m_CountText.text = item.count.ToString();
        m_NameText.text = item.Name;

        m_CountImage.SetActive(item.count > 1);
        // m_Npcs is null when the props are not in an apartment, which hides the mark.
        m_Exclamation.SetActive(m_Npcs != null && item.NeedForDossier(m_Npcs));
    }

    /// <summary>
    /// Selecting a row that is already selected clears all toggles and hides the panel, the same
    /// toggle-off rule as InventoryItemView.
    /// </summary>
    public void OnClick(bool select) {
        if (select) {
            m_Description.Show(this, m_Npcs);
        } else {
            m_Description.Show(null, null);
        }        
        if (select && m_Selected) {
            SceneGui.instance.DisableInventoryToggles();
            m_Description.Show(null, null);
            m_Selected = false;
        } else {
            m_Selected = select;
        }
    }

    public void OnPointerEnter() {
        if (!m_Description.HasSelectedItem()) {
            m_Description.Show(this, m_Npcs, true);
        }
    }

    public void OnPointerExit() {
        if (!m_Description.HasSelectedItem()) {
            m_Description.Show(null, null);
        }
    }

    void Update() {
        m_CountText.text = item.count.ToString();
        m_CountImage.SetActive(item.count > 1);
    }   
}
