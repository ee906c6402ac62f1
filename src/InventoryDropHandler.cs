/*
 * The base class for windows that accept dropped item rows. The pointer and drop events are turned
 * into the dragged item, read from a bag row or a props row. A subclass decides through CanDrop
 * whether it takes the item, and shows or clears its highlight through OnDragEnter and OnDragExit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A window that item rows can be dragged onto.
/// </summary>
public abstract class InventoryDropHandler : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// The item of the row being dragged over this window, if any.
    /// </summary>
    protected InventoryItemBase draggingItem { get; private set; }

    protected abstract void OnDrop(InventoryItemBase item);
    protected abstract bool CanDrop(InventoryItemBase item);
    protected abstract void OnDragEnter();
    protected abstract void OnDragExit();

    public void OnDrop(PointerEventData eventData)
    {
        var item = DraggedItem(eventData);
        if (item != null && CanDrop(item))
        {
            OnDrop(item);
        }
        // Exit runs after every drop, accepted or not, so the highlight is always cleared.
        OnDragExit();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The field is overwritten on every enter, with null when nothing is dragged.
        draggingItem = DraggedItem(eventData);
        if (draggingItem != null && CanDrop(draggingItem))
        {
            OnDragEnter();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnDragExit();
    }

    private static InventoryItemBase DraggedItem(PointerEventData eventData)
    {
        if (!eventData.pointerDrag)
        {
            return null;
        }
        // A bag row is checked before a props row. An object that is neither yields null, so the
        // drop is ignored.
        var bagRow = eventData.pointerDrag.GetComponent<InventoryItemView>();
        if (bagRow)
        {
            return bagRow.item;
        }
        var propsRow = eventData.pointerDrag.GetComponent<PropsInventoryItemView>();
        return propsRow ? propsRow.item : null;
    }
}
