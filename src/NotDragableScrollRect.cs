/*
 * ScrollRect whose three drag handlers do nothing, so dragging the pointer never scrolls its
 * content.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NotDragableScrollRect : ScrollRect {

	public override void OnBeginDrag (PointerEventData eventData) {
	}
	public override void OnDrag (PointerEventData eventData) {
	}
	public override void OnEndDrag (PointerEventData eventData) {
	}
}
