/*
 * A UI component that forwards pointer clicks to its onClick event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class HyperLink : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent onClick = new UnityEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        if (enabled)
        {
            // A disabled link ignores the click.
            onClick.Invoke();
        }
    }
}
