// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public HideFlags hideFlags { get; set; }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                EngineLoop.DestroyLater(obj);
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null && obj is Component)
            {
                go = ((Component)obj).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.m_DontDestroy = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object found in AllOfType(type))
            {
                return found;
            }
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Object>(AllOfType(type)).ToArray();
        }

        // The active objects and components of a type, in the engine's order of objects.
        static IEnumerable<Object> AllOfType(Type type)
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Instantiate(original);
            GameObject go = clone as GameObject ?? (clone is Component ? ((Component)clone).gameObject : null);
            if (go != null)
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            return clone;
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component comp = original as Component;
            GameObject src = original as GameObject ?? (comp != null ? comp.gameObject : null);
            if (src == null)
            {
                Object copy = original.CloneAsset();
                copy.m_Destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(src, null, map, pairs);
            clone.name = src.name + "(Clone)";
            clone.transform.localPosition = src.transform.position;
            clone.transform.localRotation = src.transform.rotation;
            foreach (var p in pairs)
            {
                Serialization.CopyFields(p.Key, p.Value, map);
            }
            if (clone.m_Placeholder)
            {
                Placeholders.Fill(clone);
                if (Resources.placeholderLayout != null)
                {
                    Resources.placeholderLayout(clone);
                }
            }
            clone.GoLive();
            return comp != null ? (Object)map[comp] : clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, true);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Layer = src.m_Layer;
            go.m_Placeholder = src.m_Placeholder;
            go.m_HoldsScript = src.m_HoldsScript;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform t = go.transform, st = src.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (parent != null)
            {
                t.LinkParent(parent);
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = c.CloneComponent();
                cc.m_GameObject = go;
                go.m_Components.Add(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.m_Children)
            {
                CloneTree(child.gameObject, t, map, pairs);
            }
            return go;
        }

        internal virtual Object CloneAsset()
        {
            return (Object)MemberwiseClone();
        }

        public static void FillPlaceholders(GameObject root)
        {
            Placeholders.Fill(root);
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        readonly Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Asset;
        internal bool m_Placeholder;
        // A placeholder prefab carrying the game's script of its name: it holds none of the scripts the code adds itself.
        internal bool m_HoldsScript;
        internal bool m_DontDestroy;
        internal int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_Asset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset)
            {
                s_All.Add(this);
            }
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            // A path into a blank makes its missing children on the way: the list may grow.
            foreach (GameObject go in s_All.ToArray())
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (parts.Length > 1 && go.transform.parent != null))
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public int layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        internal bool activeInHierarchy
        {
            get { return !m_Asset && activeInTree; }
        }

        // Active along the parent chain; prefab assets count here, so that searches work on them.
        internal bool activeInTree
        {
            get
            {
                for (GameObject go = this; go != null; go = go.m_Transform.m_Parent == null ? null : go.m_Transform.m_Parent.m_GameObject)
                {
                    if (!go.m_ActiveSelf || go.m_Destroyed)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set
            {
                if (m_ActiveSelf != value)
                {
                    m_ActiveSelf = value;
                    RefreshTree();
                }
            }
        }

        public void SetActiveRecursively(bool state)
        {
            SetFlags(state);
            RefreshTree();
        }

        void SetFlags(bool state)
        {
            m_ActiveSelf = state;
            foreach (Transform t in m_Transform.m_Children)
            {
                t.m_GameObject.SetFlags(state);
            }
        }

        internal void RefreshTree(List<MonoBehaviour> late = null)
        {
            if (m_Destroyed)
            {
                return;
            }
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && late != null && Resources.lateScripts.Contains(mb.GetType().Name))
                {
                    late.Add(mb);
                }
                else if (mb != null)
                {
                    mb.RefreshState();
                }
            }
            foreach (Transform t in m_Transform.m_Children.ToArray())
            {
                t.m_GameObject.RefreshTree(late);
            }
        }

        // A new copy wakes parent first, except the scripts the project runs late (its script execution order).
        internal void GoLive()
        {
            MarkLive();
            var late = new List<MonoBehaviour>();
            RefreshTree(late);
            foreach (MonoBehaviour mb in late)
            {
                mb.RefreshState();
            }
        }

        void MarkLive()
        {
            if (m_Asset)
            {
                m_Asset = false;
                s_All.Add(this);
            }
            foreach (Transform t in m_Transform.m_Children)
            {
                t.m_GameObject.MarkLive();
            }
        }

        internal void Collect(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform t in m_Transform.m_Children)
            {
                t.m_GameObject.Collect(list);
            }
        }

        internal void DestroyNow()
        {
            if (m_Destroyed)
            {
                return;
            }
            var all = new List<GameObject>();
            Collect(all);
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_On)
                    {
                        mb.m_On = false;
                        Messages.Call(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Scheduler.StopAll(mb);
                        if (mb.m_Awoken && !mb.m_Destroyed)
                        {
                            Messages.Call(mb, "OnDestroy");
                        }
                    }
                }
            }
            foreach (GameObject go in all)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
                s_All.Remove(go);
            }
            if (m_Transform.m_Parent != null)
            {
                m_Transform.m_Parent.m_Children.Remove(m_Transform);
            }
        }

        // Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return AddComponentInternal(componentType, null);
        }

        public Component AddComponent(string className)
        {
            Type t = TypeByName(className);
            if (t == null)
            {
                Debug.LogError("AddComponent: no class named " + className);
                return null;
            }
            return AddComponent(t);
        }

        internal Component AddComponentInternal(Type t, Action<Component> beforeAwake)
        {
            if (t == typeof(Transform))
            {
                return m_Transform;
            }
            if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent: " + t + " is not a component type that can be added");
                return null;
            }
            Component c = (Component)Activator.CreateInstance(t, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (beforeAwake != null)
            {
                beforeAwake(c);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.RefreshState();
            }
            return c;
        }

        static readonly Dictionary<string, Type> s_TypeByName = new Dictionary<string, Type>();

        internal static Type TypeByName(string name)
        {
            Type found;
            if (s_TypeByName.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            if (found != null)
            {
                s_TypeByName[name] = found;
            }
            return found;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            // On a placeholder object a missing component is made on the spot as a blank, unless
            // the placeholder's own script claims the type through Resources.addedScript. Unity
            // returns null when the object has no such component.
            return Peek(type) ?? (m_Placeholder && !(m_HoldsScript && Resources.addedScript != null && Resources.addedScript(type)) ? Placeholders.AddBlank(this, type) : null);
        }

        internal Component Peek(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (c.GetType().Name == type || c.GetType().FullName == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = FindInChildren<T>();
            if (found == null && m_Placeholder)
            {
                // A placeholder with no matching active component adds a blank here too, where
                // Unity would give null.
                found = (T)Placeholders.AddBlank(this, typeof(T));
            }
            return found;
        }

        T FindInChildren<T>() where T : Component
        {
            if (!activeInTree)
            {
                return null;
            }
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    return (T)c;
                }
            }
            foreach (Transform t in m_Transform.m_Children)
            {
                T found = t.m_GameObject.FindInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            var list = new List<T>();
            if (includeInactive || activeInTree)
            {
                CollectComponents(list, includeInactive);
            }
            return list.ToArray();
        }

        void CollectComponents<T>(List<T> list, bool includeInactive) where T : Component
        {
            if (!includeInactive && !m_ActiveSelf)
            {
                return;
            }
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    list.Add((T)c);
                }
            }
            foreach (Transform t in m_Transform.m_Children)
            {
                t.m_GameObject.CollectComponents(list, includeInactive);
            }
        }

        // Messages

        public void SendMessage(string methodName)
        {
            Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Messages.Send(this, methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.Send(this, methodName, value, true, options);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public Animation animation { get { return m_GameObject.animation; } }
        public Camera camera { get { return m_GameObject.camera; } }
        public Renderer renderer { get { return m_GameObject.renderer; } }

        public override string name
        {
            get { return m_GameObject == null ? base.name : m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public bool active
        {
            get { return m_GameObject.active; }
            set { m_GameObject.active = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return m_GameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            m_GameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            m_GameObject.SendMessage(methodName, value);
        }

        // Engine components copy their whole state; script components copy serialized fields only.
        internal virtual Component CloneComponent()
        {
            if (GetType().Assembly == typeof(Component).Assembly)
            {
                Component c = (Component)MemberwiseClone();
                c.m_Destroyed = false;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.m_Awoken = mb.m_On = mb.m_Started = false;
                    mb.m_Coroutines = 0;
                }
                c.OnCloned();
                return c;
            }
            return (Component)Activator.CreateInstance(GetType(), true);
        }

        internal virtual void OnCloned()
        {
        }

        internal void DestroyComponent()
        {
            if (m_Destroyed)
            {
                return;
            }
            if (this is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the game object instead.");
                return;
            }
            MonoBehaviour mb = this as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_On)
                {
                    mb.m_On = false;
                    Messages.Call(mb, "OnDisable");
                }
                Scheduler.StopAll(mb);
                if (mb.m_Awoken)
                {
                    Messages.Call(mb, "OnDestroy");
                }
            }
            m_Destroyed = true;
            m_GameObject.m_Components.Remove(this);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            // Returns a freshly constructed Matrix4x4 whatever the transform's position, rotation
            // or scale, unlike Unity, which returns the inverse of the object's local-to-world
            // matrix.
            get { return new Matrix4x4(); }
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            return Vector3.Divide(Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition), m_LocalScale);
        }

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Transform p = IsNull(value) ? null : value;
                if (ReferenceEquals(p, m_Parent))
                {
                    return;
                }
                for (Transform t = p; t != null; t = t.m_Parent)
                {
                    if (t == this)
                    {
                        return;
                    }
                }
                Vector3 wp = position, ws = lossyScale;
                Quaternion wr = rotation;
                bool wasActive = m_GameObject.activeInHierarchy;
                LinkParent(p);
                position = wp;
                rotation = wr;
                m_LocalScale = p == null ? ws : Vector3.Divide(ws, p.lossyScale);
                if (wasActive != m_GameObject.activeInHierarchy)
                {
                    m_GameObject.RefreshTree();
                }
            }
        }

        internal void LinkParent(Transform p)
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public int GetChildCount()
        {
            return m_Children.Count;
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        public Transform Find(string name)
        {
            Transform cur = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                if (part == "..")
                {
                    cur = cur.m_Parent;
                    if (cur == null)
                    {
                        return null;
                    }
                    continue;
                }
                Transform next = null;
                foreach (Transform c in cur.m_Children)
                {
                    if (c.m_GameObject.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    if (!cur.m_GameObject.m_Placeholder)
                    {
                        return null;
                    }
                    // Below a placeholder a missing child is created and the walk goes on, whereas
                    // Unity's Find returns null for a name that is not there.
                    next = Placeholders.CreateChild(cur.m_GameObject, part).transform;
                }
                cur = next;
            }
            return cur;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }

        public void Rotate(Vector3 eulerAngles)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    MonoBehaviour mb = this as MonoBehaviour;
                    if (mb != null)
                    {
                        mb.RefreshState();
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_On;
        internal bool m_Started;
        internal int m_Coroutines;

        internal void RefreshState()
        {
            if (m_Destroyed || m_GameObject == null)
            {
                return;
            }
            bool live = m_GameObject.activeInHierarchy;
            if (live && !m_Awoken)
            {
                m_Awoken = true;
                Messages.Call(this, "Awake");
                if (m_Destroyed)
                {
                    return;
                }
                live = m_GameObject.activeInHierarchy;
            }
            bool on = live && m_Enabled && m_Awoken;
            if (on && !m_On)
            {
                m_On = true;
                Messages.Call(this, "OnEnable");
            }
            else if (!on && m_On)
            {
                m_On = false;
                Messages.Call(this, "OnDisable");
            }
            if (!live && m_Coroutines > 0)
            {
                Scheduler.StopAll(this);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Scheduler.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
    }
}
