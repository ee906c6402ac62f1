/*
 * Detail panel for a row of the props window, showing name and description or, when the item is
 * needed for a dossier, a clickable info text. Show with a null view hides the panel; a brief call
 * is a hover preview that hides the Take and Steal buttons and does not count as a selection.
 * Clicking the info adds the item to matching dossiers and opens the book there. The Take All
 * button is refreshed on every Show and by the props window when its inventory changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public sealed class PropsItemDescription : MonoBehaviour {

    public Text m_ItemName;
    public Text m_Descr;
    public Text m_Info;
    public GameObject UnderlineEffect;
    public Button TakeButton;
    public Button StealButton;
    public Button TakeAllButton;
    public Button m_BuyButton;

    public IObservableCollection<InventoryItemBase> ItemsList {
        get;
        private set;
    }

    private PropsInventoryItemView m_ItemView;
    private Npc[] m_Npcs;
    private bool m_BriefView;

    public void Init(IObservableCollection<InventoryItemBase> source) {
        gameObject.SetActive(false);
        ItemsList = source;
        Show(null, null);
    }

    public void OnInfoClick() {
        m_Info.GetComponent<HyperLink>().enabled = false;
        m_ItemView.m_Exclamation.SetActive(false);
        Animator anim = GetComponent<Animator>();
        if (anim) {
            anim.SetBool("clicked", true);
        }
        Npc npc = null;
        // If several NPCs accept the item, the last one in the array decides which apartment page
        // the book opens.
        foreach (Npc n in m_Npcs) {
            if (BehaviourSingleton<Dossier>.instance.AddItem(n, m_ItemView.item)) {
                npc = n;
            }
        }
        BehaviourSingleton<Book>.instance.OnAddDossierInfo(true);
        BehaviourSingleton<Book>.instance.Show(true);
        BehaviourSingleton<Book>.instance.OpenDossierPage(true);
        if (npc) {
            BehaviourSingleton<Book>.instance.OnClickApartmentIndex(npc);
            BehaviourSingleton<Book>.instance.OpenDossierPage(!BehaviourSingleton<Directives>.instance.IsItemForbidden(m_ItemView.item));
        }
    }

    public void OnInfoAnimationFinished() {
        m_Info.gameObject.SetActive(false);
        m_Descr.gameObject.SetActive(true);
    }

    /// <summary>
    /// Visible only when items are left, the player is allowed to take all, and either no view is
    /// shown or only a hover preview.
    /// </summary>
    public void UpdateTakeAllButton() {
        TakeAllButton.gameObject.SetActive(
            ItemsList != null && ItemsList.Any() &&
            BehaviourSingleton<Player>.instance.CanTakeAll() &&
            (m_BriefView || m_ItemView == null));
    }

    public void Show(PropsInventoryItemView itemView, Npc[] npcs, bool brief = false) {
        m_ItemView = itemView;
        m_Npcs = npcs;
        m_BriefView = brief;
        // Uses Unity's object test, so a destroyed view counts as none.
        InventoryItemBase item = itemView ? itemView.item : null;
        UpdateTakeAllButton();
        if (item != null) {
            gameObject.SetActive(true);
            if (TakeButton != null && StealButton != null) {
                bool itemStolen = BehaviourSingleton<Player>.instance.IsItemStolen(item);
                TakeButton.gameObject.SetActive(!itemStolen && !brief);
                StealButton.gameObject.SetActive(itemStolen && !brief);
            }
            m_Descr.text = LC.T(item.Description);
            m_ItemName.text = item.Name;
            bool hasInfo = false;
            // Info replaces the description only for a pinned InventoryItem with NPCs to check;
            // otherwise the description stays shown.
            if (m_Npcs != null && !brief) {
                var invItem = item as InventoryItem;
                if (invItem != null) {
                    hasInfo = invItem.NeedForDossier(m_Npcs);
                    m_Info.text = (hasInfo) ? LC.T(invItem.InfoText) : string.Empty;
                }                
            }
            m_Descr.gameObject.SetActive(!hasInfo);
            m_Info.gameObject.SetActive(hasInfo);
            m_Info.GetComponent<HyperLink>().enabled = hasInfo;
            UnderlineEffect.SetActive(hasInfo);
            Animator anim = GetComponent<Animator>();
            if (anim) {
                anim.enabled = hasInfo;
                anim.SetBool("clicked", false);
            }

        } else {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the panel once the taken item's count reaches zero, since that entry has left the
    /// list.
    /// </summary>
    public void OnTakeClick() {
        InventoryWindow.instance.DropItem(m_ItemView.item);
        if (m_ItemView.item.count == 0) {
            Show(null, null);
        }
    }

    public bool HasSelectedItem() {
        return m_ItemView != null && !m_BriefView;
    }
}
