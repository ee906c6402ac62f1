// Stand-in for Unity's UI, events, event system and scene manager (namespaces UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.SceneManagement): plain components
// that hold what the scripts set and call their listeners. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<Delegate> m_Calls = new List<Delegate>();

        /// <summary>
        /// A copy whose listeners on copied objects call the copies.
        /// </summary>
        internal UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.m_Calls = m_Calls.Select(call =>
            {
                var target = call.Target as Object;
                return target != null && map.ContainsKey(target) ? Delegate.CreateDelegate(call.GetType(), map[target], call.Method) : call;
            }).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public GameObject pointerDrag;
        public Vector2 delta;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Outline : MonoBehaviour
    {
    }

    /// <summary>
    /// Unity's Button reacts only to the left button, and only while active and enabled. This one
    /// invokes onClick on any click whenever interactable is true.
    /// </summary>
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> m_Toggles = new List<Toggle>();

        public void SetAllTogglesOff()
        {
            foreach (var toggle in m_Toggles.ToArray())
            {
                toggle.isOn = false;
            }
        }
    }

    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool m_IsOn;
        private ToggleGroup m_Group;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group)
                {
                    m_Group.m_Toggles.Remove(this);
                }
                m_Group = value;
                if (value)
                {
                    value.m_Toggles.Add(this);
                }
            }
        }

        /// <summary>
        /// Turning one on turns the others of its group off first.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (value && m_Group)
                {
                    foreach (var other in m_Group.m_Toggles.Where(t => t != this && t).ToArray())
                    {
                        other.isOn = false;
                    }
                }
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// Unity's Toggle ignores clicks other than the left button. In a group that does not allow
        /// switching off, which is the default, Unity keeps a clicked on-toggle on. This one flips
        /// isOn on every click.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            isOn = !isOn;
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>
        /// Where dragging has moved the content.
        /// </summary>
        public Vector2 contentPosition;
        private bool m_Dragging;

        public virtual void OnBeginDrag(PointerEventData eventData) { m_Dragging = true; }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Dragging)
            {
                contentPosition = contentPosition + eventData.delta;
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string loadedScene { get; private set; }

        /// <summary>
        /// Loads at once in single mode: every object of the current scene is destroyed.
        /// </summary>
        public static void LoadSceneAsync(string sceneName)
        {
            // Unity loads over later frames, returns an AsyncOperation and keeps objects marked to
            // survive loads. Here nothing new is created, every root is destroyed at once and only
            // loadedScene records the name.
            foreach (var root in GameObject.s_All.Where(g => g.transform.parent == null).ToList())
            {
                Object.Destroy(root);
            }
            loadedScene = sceneName;
            Debug.Log("Scene loaded: " + sceneName);
        }
    }
}
