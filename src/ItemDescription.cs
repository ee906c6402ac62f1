using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail panel of a bag item.
/// </summary>
public class ItemDescription : MonoBehaviour
{
    public Text m_ItemName;
    public Text m_Descr;

    private InventoryItemView m_ItemView;
    private bool m_BriefView;

    /// <summary>
    /// A null view hides the panel; brief marks a hover preview.
    /// </summary>
    public void Show(InventoryItemView itemView, bool brief)
    {
        m_ItemView = itemView;
        m_BriefView = brief;
        if (itemView != null)
        {
            m_ItemName.text = itemView.item.Name;
            m_Descr.text = LC.T(itemView.item.Description);
        }
        gameObject.SetActive(itemView != null);
    }

    public bool HasSelectedItem()
    {
        return m_ItemView != null && !m_BriefView;
    }
}
