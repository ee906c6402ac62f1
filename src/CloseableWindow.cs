using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A window Escape can close: onClose is what closing it does.
/// </summary>
public class CloseableWindow : MonoBehaviour
{
    public UnityEvent onClose = new UnityEvent();

    public void AddToStack()
    {
        CloseableWindowsStack.m_Windows.Remove(this);
        CloseableWindowsStack.m_Windows.Add(this);
    }

    public void RemoveFromStack()
    {
        CloseableWindowsStack.m_Windows.Remove(this);
    }
}
