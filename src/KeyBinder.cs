/*
 * UI button that rebinds one KB action. A click shows a prompt and makes this binder the shared
 * lock. The next key or mouse event seen in OnGUI is applied through KB and releases the lock.
 * While the lock is held, every binder disables its button and sets
 * CloseableWindowsStack.DontClose. LateUpdate refreshes both only at times when no key is held.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class KeyBinder : MonoBehaviour
{
    public KB.KeyTypes Type;
    public KB.InputType InputType;

    private Button m_Button;
    private Text m_Text;

    /// <summary>
    /// Localization key that LC.T turns into the prompt text.
    /// </summary>
    private static string PressButton = "$13644";
    /// <summary>
    /// Shared across all binders, so only one waits for input at a time; a new click replaces the
    /// previous holder.
    /// </summary>
    private static KeyBinder m_Lock;

    private void Start()
    {
        m_Button = GetComponent<Button>();
        m_Text = GetComponentInChildren<Text>();
        m_Button.onClick.AddListener(RebindKey);
        m_Text.text = KB.KC(Type).ToString();
    }

    private void OnGUI()
    {
        if (m_Lock == this)
        {
            if (Event.current.isKey)
            {
                // The lock clears on any key event, so a key pressed while a mouse binding is
                // pending cancels it without binding anything.
                m_Lock = null;
                if (Event.current.keyCode == KeyCode.Escape)
                {
                    // Escape cancels the rebind; the label is restored on the next OnGUI pass
                    // through the else branch.
                    return;
                }
                if (InputType == KB.InputType.Keyboard)
                {
                    KB.BindKey(Type, Event.current.keyCode);
                }
            }
            else if (Event.current.isMouse)
            {
                // Likewise, any mouse event ends a pending keyboard binding without binding.
                m_Lock = null;
                if (InputType == KB.InputType.Mouse)
                {
                    KB.BindMouse(Type, Event.current.button);
                }
            }
        }
        else
        {
            // Refreshes the label on every GUI pass, so it shows the result of a rebind, or the
            // old key when the rebind was refused.
            m_Text.text = KB.KC(Type).ToString();
        }
    }

    private void OnDisable()
    {
        m_Lock = null;
        m_Button.interactable = true;
        CloseableWindowsStack.DontClose = false;
    }

    private void LateUpdate()
    {
        // Input.anyKey also covers mouse buttons, so both flags change only once every key and
        // button is released.
        if (!Input.anyKey)
        {
            m_Button.interactable = m_Lock == null;
            CloseableWindowsStack.DontClose = m_Lock != null;
        }
    }

    private void RebindKey()
    {
        m_Text.text = LC.T(PressButton, false);
        m_Lock = this;
    }
}
