/*
 * Shows and hides an object through the animator's "visible" flag and turns named animation states
 * into four events. Show changes nothing when the flag already matches, and it activates the
 * animator's object before showing so the animation can run. NotifyAnimationState ignores unknown
 * state ids.
 */
using UnityEngine;

public class ToggleAnimationController : MonoBehaviour, IAnimationController {
    
    public delegate void StateEventHandler();

    public event StateEventHandler OnStartShow;
    public event StateEventHandler OnShown;
    public event StateEventHandler OnStartHide;
    public event StateEventHandler OnHidden;

    public Animator m_Animator;

    public void Show(bool show) {
        if (IsVisible() != show) {
            if (show) {
                m_Animator.gameObject.SetActive(true);
            }
            m_Animator.SetBool("visible", show);
        }
    }

    public void NotifyAnimationState(string stateId) {
        switch (stateId) {
            case "start_show":
                OnStartShowEvent();
                return;
            case "end_show":
                OnShownEvent();
                return;
            case "start_hide":
                OnStartHideEvent();
                return;
            case "end_hide":
                OnHiddenEvent();
                return;
        }
    }

    /// <summary>
    /// Reports the requested state, which is true as soon as Show(true) runs, before the show
    /// animation ends.
    /// </summary>
    public bool IsVisible() {
        return m_Animator.GetBool("visible");
    }

    protected void OnStartShowEvent() {
        if (OnStartShow != null) {
            OnStartShow();
        }
    }

    protected void OnShownEvent() {
        if (OnShown != null) {
            OnShown();
        }
    }

    protected void OnStartHideEvent() {
        if (OnStartHide != null) {
            OnStartHide();
        }
    }

    protected void OnHiddenEvent() {
        if (OnHidden != null) {
            OnHidden();
        }
    }
}
