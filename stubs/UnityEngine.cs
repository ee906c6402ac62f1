// Stand-in for the Unity engine (namespace UnityEngine): a plain object model with Unity's
// messages, so the game's scripts run outside Unity. Only the members that src/, the example and
// the tests call; there is no rendering, physics or editor. PlayerLoop.Frame is the frame loop
// that Unity itself would run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Object, == and != are not overloaded, so a destroyed object still compares
    /// unequal to null. Only the bool conversion reports it as gone.
    /// </summary>
    public class Object
    {
        internal bool m_Destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.m_Destroyed;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.Live<T>().FirstOrDefault();
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return GameObject.Copy(original, parent);
        }

        /// <summary>
        /// Unity's Destroy defers destruction to the end of the current frame. Here the object is
        /// torn down before Destroy returns.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                obj.OnDestroyed();
            }
        }

        internal virtual void OnDestroyed()
        {
            m_Destroyed = true;
        }

        internal Object CloneObject()
        {
            var copy = (Object)MemberwiseClone();
            copy.OnCloned();
            return copy;
        }

        internal virtual void OnCloned()
        {
        }
    }

    /// <summary>
    /// Calls Unity's messages (Awake, Update, ...) by name, as the engine does. An exception in a
    /// message is logged and the caller goes on, as in Unity.
    /// </summary>
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, bool), MethodInfo> m_Cache = new Dictionary<(Type, string, bool), MethodInfo>();

        public static void Call(object target, string name, bool hasArg = false, object arg = null)
        {
            var key = (target.GetType(), name, hasArg);
            MethodInfo method;
            if (!m_Cache.TryGetValue(key, out method))
            {
                for (var type = target.GetType(); type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethods(Flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= (hasArg ? 1 : 0));
                }
                m_Cache[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            transform.m_GameObject = this;
            m_Components.Add(transform);
            s_All.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
            {
                Propagate(value);
            }
        }

        internal void Propagate(bool active)
        {
            foreach (var component in m_Components.ToArray())
            {
                component.HierarchyChanged(active);
            }
            foreach (var child in transform.m_Children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Propagate(active);
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            return component;
        }

        private void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            if (activeInHierarchy)
            {
                component.HierarchyChanged(true);
            }
        }

        public T GetComponent<T>()
        {
            return m_Components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return m_Components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// Only objects active in the hierarchy count, as with Unity's default.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            found.AddRange(m_Components.OfType<T>());
            foreach (var child in transform.m_Children)
            {
                child.gameObject.Collect(found);
            }
        }

        /// <summary>
        /// An active object by name; a name with '/' is a path whose last parts must match.
        /// </summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            return s_All.FirstOrDefault(g => g.activeInHierarchy && g.Matches(parts));
        }

        private bool Matches(string[] parts)
        {
            var node = transform;
            for (int i = parts.Length - 1; i >= 0; i--, node = node.parent)
            {
                if (node == null || node.gameObject.name != parts[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Enabled components of type T on active objects.
        /// </summary>
        internal static List<T> Live<T>()
        {
            return s_All.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<T>())
                .Where(c => !(c is Behaviour) || ((Behaviour)(object)c).enabled).ToList();
        }

        internal override void OnDestroyed()
        {
            if (activeInHierarchy)
            {
                Propagate(false);
            }
            if (transform.parent != null)
            {
                transform.parent.m_Children.Remove(transform);
            }
            Forget();
        }

        private void Forget()
        {
            foreach (var child in transform.m_Children.ToArray())
            {
                child.gameObject.Forget();
            }
            foreach (var component in m_Components)
            {
                var behaviour = component as Behaviour;
                if (behaviour != null && behaviour.m_Awoken)
                {
                    Messages.Call(behaviour, "OnDestroy");
                }
                component.m_Destroyed = true;
            }
            m_Destroyed = true;
            s_All.Remove(this);
        }

        /// <summary>
        /// Copies the tree; component fields, arrays and UnityEvent listeners that point inside the
        /// original tree point at the copies. Awake runs once the copy is in place.
        /// </summary>
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            // Unity's Instantiate gives the copy its own serialized lists and nested data. Here
            // fields are copied shallowly: a List or other plain object is shared with the
            // original. Only direct Object fields, Object arrays and UnityEvents are redirected
            // into the copy.
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, map);
            copy.activeSelf = false;
            foreach (var component in map.Values.OfType<Component>())
            {
                Remap(component, map);
            }
            copy.transform.parent = parent;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.m_Components.Skip(1))
            {
                var clone = (Component)component.CloneObject();
                map[component] = clone;
                copy.m_Components.Add(clone);
            }
            foreach (var child in original.transform.m_Children)
            {
                CopyTree(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        private static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (var type = target.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(target);
                    Object mapped;
                    if (value is Object && map.TryGetValue((Object)value, out mapped))
                    {
                        field.SetValue(target, mapped);
                    }
                    else if (value is Object[])
                    {
                        var array = (Object[])((Object[])value).Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array[i] != null && map.TryGetValue(array[i], out mapped))
                            {
                                array[i] = mapped;
                            }
                        }
                        field.SetValue(target, array);
                    }
                    else if (value is Events.UnityEventBase)
                    {
                        field.SetValue(target, ((Events.UnityEventBase)value).Copy(map));
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

        /// <summary>
        /// Walks up through inactive objects too, whereas Unity's default overload only returns
        /// components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var node = transform; node != null; node = node.parent)
            {
                var found = node.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Calls the method of that name, with the value or with no argument, on every
        /// MonoBehaviour of the GameObject.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // Unity's default SendMessage logs an error when no behaviour has the method. Here a
            // missing receiver is silently skipped.
            foreach (var behaviour in m_GameObject.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                Messages.Call(behaviour, methodName, true, value);
            }
        }

        internal virtual void HierarchyChanged(bool active)
        {
        }

        /// <summary>
        /// Destroying a single component runs OnDisable but never OnDestroy, which Unity calls on a
        /// destroyed awoken behaviour.
        /// </summary>
        internal override void OnDestroyed()
        {
            if (m_GameObject.activeInHierarchy)
            {
                HierarchyChanged(false);
            }
            m_GameObject.m_Components.Remove(this);
            m_Destroyed = true;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Transform m_Parent;

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                bool was = gameObject.activeInHierarchy;
                if (m_Parent != null)
                {
                    m_Parent.m_Children.Remove(this);
                }
                m_Parent = value;
                if (value != null)
                {
                    value.m_Children.Add(this);
                }
                if (was != gameObject.activeInHierarchy)
                {
                    gameObject.Propagate(!was);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_Awoken && gameObject.activeInHierarchy)
                {
                    Messages.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal override void HierarchyChanged(bool active)
        {
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Messages.Call(this, "Awake");
            }
            if (m_Enabled && m_Awoken)
            {
                Messages.Call(this, active ? "OnEnable" : "OnDisable");
            }
        }

        internal override void OnCloned()
        {
            m_Awoken = false;
            m_Started = false;
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unity runs Awake and then OnEnable on a new ScriptableObject; this stub calls OnEnable
        /// only.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = Activator.CreateInstance<T>();
            Messages.Call(instance, "OnEnable");
            return instance;
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>
    /// A state of the controller that Unity's editor would hold: the condition over the parameters
    /// under which it is entered and kept, its behaviours and the events its clip fires.
    /// </summary>
    public class AnimatorState
    {
        public readonly string name;
        internal readonly Func<Animator, bool> m_Condition;
        internal readonly StateMachineBehaviour[] m_Behaviours;
        internal readonly List<KeyValuePair<string, string>> m_Events = new List<KeyValuePair<string, string>>();

        internal AnimatorState(string name, Func<Animator, bool> condition, StateMachineBehaviour[] behaviours)
        {
            this.name = name;
            m_Condition = condition;
            m_Behaviours = behaviours;
        }

        public AnimatorState AddEvent(string method, string arg = null)
        {
            m_Events.Add(new KeyValuePair<string, string>(method, arg));
            return this;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private readonly List<AnimatorState> m_States = new List<AnimatorState>();

        public AnimatorState currentState { get; private set; }

        public void SetBool(string name, bool value) { m_Bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return m_Bools.TryGetValue(name, out value) && value;
        }

        /// <summary>
        /// The first state added is the start state.
        /// </summary>
        public AnimatorState AddState(string name, Func<Animator, bool> condition, params StateMachineBehaviour[] behaviours)
        {
            var state = new AnimatorState(name, condition, behaviours);
            m_States.Add(state);
            if (currentState == null)
            {
                currentState = state;
            }
            return state;
        }

        /// <summary>
        /// Once a frame: leaves the current state when its condition no longer holds for the first
        /// state whose condition does.
        /// </summary>
        internal void Step()
        {
            if (currentState == null || currentState.m_Condition(this))
            {
                return;
            }
            var next = m_States.FirstOrDefault(s => s.m_Condition(this));
            if (next == null)
            {
                return;
            }
            // StateMachineBehaviour callbacks get an empty AnimatorStateInfo and layer 0 here,
            // unlike Unity, which passes the real state and layer.
            foreach (var behaviour in currentState.m_Behaviours)
            {
                behaviour.OnStateExit(this, new AnimatorStateInfo(), 0);
            }
            currentState = next;
            foreach (var behaviour in next.m_Behaviours.TakeWhile(b => this))
            {
                behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
            foreach (var e in next.m_Events.TakeWhile(e => this))
            {
                SendMessage(e.Key, e.Value);
            }
        }
    }

    public enum DepthTextureMode { None, Depth }

    public class Camera : Behaviour
    {
        public DepthTextureMode depthTextureMode;
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class Sprite : Object { }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    }

    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Space, Return, Escape, LeftShift, LeftControl,
        Mouse0, Mouse1, Mouse2,
    }

    public static class Input
    {
        internal static KeyCode[] s_Pressed = new KeyCode[0];

        public static bool anyKey { get { return s_Pressed.Length > 0; } }
        public static bool GetKey(KeyCode key) { return s_Pressed.Contains(key); }
        /// <summary>
        /// Unity's GetKeyDown is true only in the frame the key went down. Here it is true in every
        /// frame the key is passed to Frame, the same as GetKey.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return s_Pressed.Contains(key); }
    }

    public class Event
    {
        public static Event current { get; internal set; }

        public bool isKey { get; internal set; }
        public bool isMouse { get; internal set; }
        public KeyCode keyCode { get; internal set; }
        public int button { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here; in Unity it is false in release builds outside the editor.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Four fixed levels, 0 to 3, starting at 3. In Unity the count and starting level come
        /// from the project's quality settings.
        /// </summary>
        private static int s_Level = 3;

        public static int vSyncCount { get; set; }
        public static int GetQualityLevel() { return s_Level; }
        public static void IncreaseLevel() { s_Level = Math.Min(s_Level + 1, 3); }
        public static void DecreaseLevel() { s_Level = Math.Max(s_Level - 1, 0); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only named by an alias in the scripts; nothing calls it.
    /// </summary>
    public static class Random
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/path.json beside the program into a new asset, setting its fields as
        /// Unity's serializer would (readonly ones too), then enables it.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            var settings = new JsonSerializerSettings
            {
                ContractResolver = new FieldResolver(),
                TypeNameHandling = TypeNameHandling.Auto,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
            };
            var asset = JsonConvert.DeserializeObject<T>(File.ReadAllText(file), settings);
            Messages.Call(asset, "OnEnable");
            return asset;
        }

        private class FieldResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Writable |= member is FieldInfo;
                return property;
            }
        }
    }

    /// <summary>
    /// The frame loop, which Unity runs itself and has no public twin for.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>
        /// One frame with these keys or mouse buttons pressed: Start (first time), Update, the
        /// Animators' step, LateUpdate, then OnGUI once per pressed key (once with no input event
        /// when nothing is pressed).
        /// </summary>
        public static void Frame(float deltaTime, params KeyCode[] pressed)
        {
            Time.deltaTime = deltaTime;
            Input.s_Pressed = pressed;
            var behaviours = GameObject.Live<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => !b.m_Started && IsLive(b)))
            {
                behaviour.m_Started = true;
                Messages.Call(behaviour, "Start");
            }
            Run(behaviours, "Update");
            foreach (var animator in GameObject.Live<Animator>().Where(IsLive))
            {
                animator.Step();
            }
            Run(behaviours, "LateUpdate");
            // Unity also sends OnGUI layout and repaint events every frame. These events carry no
            // event type, only key or mouse data.
            var events = pressed.Select(key => key >= KeyCode.Mouse0
                ? new Event { isMouse = true, button = key - KeyCode.Mouse0 }
                : new Event { isKey = true, keyCode = key }).DefaultIfEmpty(new Event());
            foreach (var e in events)
            {
                Event.current = e;
                Run(behaviours, "OnGUI");
            }
        }

        private static void Run(List<MonoBehaviour> behaviours, string message)
        {
            foreach (var behaviour in behaviours.Where(b => b.m_Started && IsLive(b)))
            {
                Messages.Call(behaviour, message);
            }
        }

        private static bool IsLive(Behaviour behaviour)
        {
            return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }
    }
}
