// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour, Transform and RectTransform
// (engine not available here): Unity's null rules (a destroyed object == null and is false), the object
// tree with activation, components found by type, Instantiate/Destroy/Find. The lifecycle runs in CoreLife.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string m_Name = "";

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        internal static bool Dead(Object o) => (object)o == null || o.destroyed;

        internal Object CloneShallow() => (Object)MemberwiseClone();

        public static bool operator ==(Object x, Object y)
        {
            bool a = Dead(x), b = Dead(y);
            return a || b ? a && b : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !Dead(exists);

        public override bool Equals(object other) => other == null ? destroyed : other is Object o && this == o;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object
        {
            return Life.Instantiate(original, null, false, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Life.Instantiate(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return Life.Instantiate(original, parent, worldPositionStays, null, Quaternion.identity);
        }

        public static void Destroy(Object obj) => Life.QueueDestroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Life.QueueDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Dead(go))
                return;
            if (go.transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.ddol = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)Life.Objects(typeof(T), false).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Life.Objects(typeof(T), false).Cast<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_Active = true, isAsset, ddol;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Life.assetDepth > 0;
            m_Transform = new Transform();
            m_Transform.go = this;
            comps.Add(m_Transform);
            if (!isAsset)
                Engine.live.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws a UnityException when the tag
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform => m_Transform;
        public bool activeSelf => m_Active;

        public bool activeInHierarchy =>
            m_Active && (m_Transform.m_Parent != null ? m_Transform.m_Parent.go.activeInHierarchy : !isAsset);

        public void SetActive(bool value)
        {
            if (m_Active == value || destroyed)
                return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy)
                Life.Propagate(this, !was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType) => Life.AddComponent(this, componentType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => comps.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            result.AddRange(go.comps.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in go.m_Transform.children)
                Collect(child.go, includeInactive, result);
        }

        // Calls the named method on every MonoBehaviour of this object (as Unity's SendMessage).
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour mb in comps.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb.destroyed)
                    Life.Call(mb, methodName, value, value != null);
            }
        }

        // Active objects in loaded scenes by name; a name with '/' is a path from a root.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return null;
            foreach (GameObject go in Engine.live)
            {
                if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy
                    || (name.StartsWith("/") && go.m_Transform.m_Parent != null))
                {
                    continue;
                }
                Transform t = parts.Length == 1 ? go.m_Transform : go.m_Transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.go.activeInHierarchy)
                    return t.go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.m_Transform;

        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set { if (go != null) go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public T GetComponent<T>() => go.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (this is MonoBehaviour mb)
                    Life.Refresh(mb);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && go != null && go.activeInHierarchy;
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        [NonSerialized] internal Vector3 lp;
        [NonSerialized] internal Quaternion lr = Quaternion.identity;
        [NonSerialized] internal Vector3 ls = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
                return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            m_Parent?.children.Remove(this);
            m_Parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
                go.ddol = false;
            }
            if (worldPositionStays)
            {
                rotation = wr;
                position = wp;
                ls = Div(ws, parent != null ? parent.lossyScale : Vector3.one);
            }
            if (was != go.activeInHierarchy)
                Life.Propagate(go, !was);
        }

        public Vector3 localPosition
        {
            get { return lp; }
            set { lp = value; }
        }

        public Quaternion localRotation
        {
            get { return lr; }
            set { lr = value; }
        }

        public Vector3 localScale
        {
            get { return ls; }
            set { ls = value; }
        }

        public Vector3 lossyScale => m_Parent == null ? ls : Vector3.Scale(m_Parent.lossyScale, ls);

        public Vector3 position
        {
            get { return m_Parent == null ? lp : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, lp); }
            set
            {
                lp = m_Parent == null ? value
                    : Div(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale);
            }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? lr : m_Parent.rotation * lr; }
            set { lr = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// A root transform keeps its place here, while in Unity SetAsFirstSibling on a root object
        /// moves it to the front of its scene's root objects.
        /// </summary>
        public void SetAsFirstSibling()
        {
            if (m_Parent != null)
            {
                m_Parent.children.Remove(this);
                m_Parent.children.Insert(0, this);
            }
        }

        // A child by name, or a path of names separated by '/' (inactive children included).
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
    }

    // UI layout values kept as plain data (no layout pass runs here).
    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// anchoredPosition is stored on its own here and moves neither localPosition nor position,
        /// while in Unity setting it moves the transform.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        // The rectangle's size: sizeDelta plus the anchors' share of the parent's size (the screen's for a
        // rect without a RectTransform parent).
        public Rect rect
        {
            get
            {
                float pw = Screen.width, ph = Screen.height;
                if (m_Parent is RectTransform p)
                {
                    Rect r = p.rect;
                    pw = r.width;
                    ph = r.height;
                }
                float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * pw, h = sizeDelta.y + (anchorMax.y - anchorMin.y) * ph;
                // The rect's x and y always stay 0 here, while Unity's rect starts at minus the
                // pivot times the size: with the default 0.5 pivot and a 100 by 100 size, Unity
                // gives x and y of -50.
                return new Rect(0f, 0f, w, h);
            }
        }

        internal RectTransform()
        {
        }
    }
}
