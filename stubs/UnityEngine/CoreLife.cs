// Stand-in for Unity's UnityEngine.MonoBehaviour, Coroutine and yield instructions (engine not available
// here), plus the lifecycle the engine runs: messages found by name (Awake, OnEnable, Start, Update, ...),
// coroutines, Invoke timers, deferred Destroy and Instantiate's copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] flags are what Unity's serializer reads

namespace UnityEngine
{
    /// <summary>
    /// Life drives the lifecycle for behaviours. It finds messages by name through reflection and
    /// holds new behaviours back until EndDefer. It runs coroutines as chains of child Coroutine
    /// records that TickCoroutines resumes. For Instantiate it clones each component and then
    /// copies serialized fields through a map from originals to copies. Unity's MonoBehaviour also
    /// has StopAllCoroutines, InvokeRepeating, CancelInvoke and other members that this class
    /// lacks.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, isOn, pending;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            return Life.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Life.FindMethod(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine) => Life.Stop(routine);

        public void Invoke(string methodName, float time)
        {
            Life.invokes.Add(new Life.Timer { mb = this, method = methodName, at = Time.now + time });
        }

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// Coroutine, WaitForSeconds and WaitForEndOfFrame derive only from object here, whereas in
    /// Unity they derive from YieldInstruction.
    /// </summary>
    public sealed class Coroutine
    {
        [NonSerialized] internal MonoBehaviour owner;
        [NonSerialized] internal IEnumerator routine;
        [NonSerialized] internal bool done;
        [NonSerialized] internal object wait;
        [NonSerialized] internal int frame;
        [NonSerialized] internal long stamp;
        [NonSerialized] internal double until;
        [NonSerialized] internal Coroutine child;
        [NonSerialized] internal List<Coroutine> waiters;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame
    {
    }

    // Runs as a nested IEnumerator: the coroutine waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;

        public override bool keepWaiting => predicate();
    }

    internal static class Life
    {
        internal sealed class Timer
        {
            internal MonoBehaviour mb;
            internal string method;
            internal double at;
        }

        internal static int deferDepth, assetDepth;
        static long resumeStamp;
        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Assembly stubs = typeof(Object).Assembly;

        internal static void Clear()
        {
            pending.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            deferDepth = 0;
            assetDepth = 0;
        }

        // ---- messages ----

        // The method declared by the class or its nearest base (any access level) with that name.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found))
                return found;
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo[] ms = t.GetMethods(flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
                found = ms.FirstOrDefault(m => m.GetParameters().Length == argc)
                    ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            return methods[(type, name, argc)] = found;
        }

        internal static object Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, withArg ? 1 : 0);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Engine.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // ---- components and activation ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (Object.Dead(go) || type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent failed: '" + type + "' is not a concrete component type.");
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type req in rc.types)
                {
                    if (req != null && !req.IsAbstract && go.GetComponent(req) == null)
                        AddComponent(go, req);
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) && !(go.m_Transform is RectTransform) ? ReplaceTransform(go) : go.GetComponent(type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            return c;
        }

        static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.comps.Add(c);
            if (!(c is MonoBehaviour mb) || go.isAsset)
                return;
            Engine.behaviours.Add(mb);
            if (deferDepth > 0)
            {
                mb.pending = true;
                pending.Add(mb);
            }
            else
            {
                EnsureAwake(mb);
                Refresh(mb);
            }
        }

        // A RectTransform takes the plain Transform's place (values, parent, children, index 0).
        static RectTransform ReplaceTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            var rt = new RectTransform { go = go, lp = old.lp, lr = old.lr, ls = old.ls, m_Parent = old.m_Parent, children = old.children };
            rt.children.ForEach(ch => ch.m_Parent = rt);
            if (old.m_Parent != null)
                old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = rt;
            go.comps[0] = rt;
            go.m_Transform = rt;
            old.destroyed = true;
            return rt;
        }

        internal static void EnsureAwake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.pending || mb.destroyed || !mb.go.activeInHierarchy)
                return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        // Sends OnEnable/OnDisable when "awake, enabled and active" changes; deactivation stops coroutines.
        internal static void Refresh(MonoBehaviour mb)
        {
            bool active = mb.go.activeInHierarchy;
            bool want = mb.awoken && !mb.destroyed && mb.m_Enabled && active;
            if (want == mb.isOn)
                return;
            mb.isOn = want;
            if (!active)
                StopAll(mb);
            Call(mb, want ? "OnEnable" : "OnDisable");
        }

        internal static void Propagate(GameObject go, bool activating)
        {
            foreach (MonoBehaviour mb in go.comps.OfType<MonoBehaviour>().ToArray())
            {
                if (activating)
                    EnsureAwake(mb);
                Refresh(mb);
            }
            foreach (Transform t in go.m_Transform.children.ToArray())
            {
                if (t.go.m_Active)
                    Propagate(t.go, activating);
            }
        }

        // After a scene build or a copy: Awake then OnEnable for each new behaviour, in creation order.
        internal static void EndDefer()
        {
            if (--deferDepth > 0)
                return;
            while (pending.Count > 0)
            {
                MonoBehaviour[] list = pending.ToArray();
                pending.Clear();
                foreach (MonoBehaviour mb in list)
                    mb.pending = false;
                foreach (MonoBehaviour mb in list)
                {
                    EnsureAwake(mb);
                    Refresh(mb);
                }
            }
        }

        // ---- frame phases ----

        internal static void StartPhase()
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
            {
                if (!mb.destroyed && !mb.started && mb.isOn)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e)
                        StartCoroutine(mb, e);
                }
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
            {
                if (!mb.destroyed && mb.isOn && mb.started)
                    Call(mb, message);
            }
        }

        internal static void TickInvokes()
        {
            foreach (Timer t in invokes.Where(t => t.at <= Time.now + 1e-5).ToArray())
            {
                if (!invokes.Remove(t) || t.mb.destroyed)
                    continue;
                if (FindMethod(t.mb.GetType(), t.method, 0) == null)
                    Debug.LogError("Trying to Invoke method: " + t.mb.GetType().Name + "." + t.method + " couldn't be called.");
                Call(t.mb, t.method);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            while (!c.done)
            {
                c.stamp = ++resumeStamp;
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    more = false;
                }
                if (c.done)
                    return;
                if (!more)
                {
                    Finish(c);
                    return;
                }
                object y = c.routine.Current;
                c.wait = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w)
                    c.until = Time.now + w.seconds;
                else if (y is IEnumerator nested)
                {
                    var ch = new Coroutine { owner = c.owner, routine = nested };
                    coroutines.Add(ch);
                    c.child = ch;
                    Resume(ch);
                    if (!ch.done)
                    {
                        (ch.waiters ??= new List<Coroutine>()).Add(c);
                        return;
                    }
                    c.child = null;
                    continue;
                }
                else if (y is Coroutine other)
                {
                    if (other.done)
                        continue;
                    (other.waiters ??= new List<Coroutine>()).Add(c);
                }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            foreach (Coroutine w in c.waiters?.ToArray() ?? Array.Empty<Coroutine>())
            {
                if (!w.done && (w.child == c || w.wait == c))
                {
                    w.child = null;
                    Resume(w);
                }
            }
        }

        internal static void Stop(Coroutine c)
        {
            if (c == null || c.done)
                return;
            c.done = true;
            coroutines.Remove(c);
            Stop(c.child);
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == mb).ToArray())
                Stop(c);
        }

        // Resumes the coroutines whose wait is over; endOfFrame = the WaitForEndOfFrame pass.
        internal static void TickCoroutines(bool endOfFrame)
        {
            long phase = resumeStamp;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.child != null || c.stamp > phase || c.owner.destroyed || !c.owner.go.activeInHierarchy)
                    continue;
                object y = c.wait;
                bool ready;
                if (y is WaitForEndOfFrame || endOfFrame)
                    ready = endOfFrame && y is WaitForEndOfFrame;
                else if (y is WaitForSeconds)
                    ready = Time.now + 1e-5 >= c.until && Time.frameCount > c.frame;
                else if (y is Coroutine other)
                    ready = other.done;
                else if (y is AsyncOperation op)
                    ready = op.isDone;
                else
                    ready = Time.frameCount > c.frame;
                if (ready)
                    Resume(c);
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!Object.Dead(obj))
                destroyQueue.Add((obj, Time.now + t));
        }

        internal static void ProcessDestroys()
        {
            for (int round = 0; round < 10; round++)
            {
                var due = destroyQueue.Where(d => d.at <= Time.now + 1e-5).ToList();
                if (due.Count == 0)
                    return;
                destroyQueue.RemoveAll(d => d.at <= Time.now + 1e-5);
                due.ForEach(d => DestroyNow(d.obj));
            }
        }

        // OnDisable then OnDestroy (for the whole tree of a GameObject), then the objects read as null.
        internal static void DestroyNow(Object obj)
        {
            if (Object.Dead(obj))
                return;
            if (obj is Component comp)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
                    return;
                }
                if (comp is MonoBehaviour single)
                {
                    Kill(new[] { single });
                }
                comp.destroyed = true;
                comp.go.comps.Remove(comp);
                Engine.behaviours.Remove(comp as MonoBehaviour);
                return;
            }
            if (!(obj is GameObject root))
            {
                obj.destroyed = true;
                return;
            }
            if (root.isAsset)
                return;
            var tree = new List<GameObject>();
            void Walk(GameObject g)
            {
                tree.Add(g);
                g.m_Transform.children.ForEach(t => Walk(t.go));
            }
            Walk(root);
            Kill(tree.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToArray());
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                g.comps.ForEach(c => c.destroyed = true);
            }
            root.m_Transform.m_Parent?.children.Remove(root.m_Transform);
            Engine.live.RemoveAll(g => g.destroyed);
            Engine.behaviours.RemoveAll(b => b.destroyed);
        }

        static void Kill(MonoBehaviour[] mbs)
        {
            foreach (MonoBehaviour mb in mbs.Where(m => m.isOn))
            {
                mb.isOn = false;
                StopAll(mb);
                Call(mb, "OnDisable");
            }
            foreach (MonoBehaviour mb in mbs)
            {
                StopAll(mb);
                invokes.RemoveAll(t => t.mb == mb);
                if (mb.awoken)
                    Call(mb, "OnDestroy");
            }
        }

        // ---- queries ----

        // Objects of a type: in loaded scenes (active only unless all), plus loaded assets when all.
        internal static List<Object> Objects(Type type, bool all)
        {
            var result = new List<Object>();
            void Add(GameObject go)
            {
                if (type.IsInstanceOfType(go))
                    result.Add(go);
                result.AddRange(go.comps.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
            foreach (GameObject go in Engine.live.ToArray())
            {
                if (!go.destroyed && (all || go.activeInHierarchy))
                    Add(go);
            }
            if (all)
            {
                foreach (Object asset in Resources.Loaded())
                {
                    if (asset is GameObject template)
                        template.GetComponentsInChildren<Transform>(true).Select(t => t.go).ToList().ForEach(Add);
                    else if (type.IsInstanceOfType(asset))
                        result.Add(asset);
                }
            }
            return result;
        }

        // Component types by simple or full name, in all loaded non-framework assemblies.
        internal static Type FindComponentType(string name)
        {
            return Engine.UserAssemblies()
                .SelectMany(a => Engine.TypesOf(a))
                .Where(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                .OrderBy(t => t.IsAbstract)
                .FirstOrDefault();
        }

        // ---- instantiate ----

        internal static T Instantiate<T>(T original, Transform parent, bool stays, Vector3? position, Quaternion rotation)
            where T : Object
        {
            if (Object.Dead(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            deferDepth++;
            try
            {
                GameObject clone = CloneTree(src, map);
                foreach (KeyValuePair<object, object> kv in map.ToArray())
                {
                    if (kv.Key is Component c)
                        CopyFields(c, kv.Value, c.GetType(), map, 0);
                }
                clone.name = src.name + "(Clone)";
                Transform t = clone.m_Transform;
                if (parent != null)
                {
                    if (stays)
                    {
                        t.lp = src.m_Transform.position;
                        t.lr = src.m_Transform.rotation;
                        t.ls = src.m_Transform.lossyScale;
                    }
                    t.SetParent(parent, stays);
                }
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation;
                }
                return original is GameObject ? (T)(object)clone : (T)map[original];
            }
            finally
            {
                EndDefer();
            }
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, m_Active = src.m_Active };
            map[src] = g;
            if (src.m_Transform is RectTransform)
                ReplaceTransform(g);
            Transform st = src.m_Transform, gt = g.m_Transform;
            map[st] = gt;
            gt.lp = st.lp;
            gt.lr = st.lr;
            gt.ls = st.ls;
            foreach (Component sc in src.comps.Skip(1).Where(c => !c.destroyed))
            {
                var c = (Component)Activator.CreateInstance(sc.GetType(), true);
                if (c is Behaviour b)
                    b.m_Enabled = ((Behaviour)sc).m_Enabled;
                Attach(g, c);
                map[sc] = c;
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CloneTree(child.go, map);
                cg.m_Transform.m_Parent = gt;
                gt.children.Add(cg.m_Transform);
            }
            return g;
        }

        static bool IsCore(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        // Serialized fields: game types copy public/[SerializeField] fields of serializable types; the
        // stand-ins' own types copy every field not [NonSerialized]. Delegates and readonly fields are not copied.
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; !IsCore(t); t = t.BaseType)
            {
                bool own = t.Assembly == stubs;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)
                        || (!own && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))))
                    {
                        continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && !t.IsValueType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            // Any value type counts as serializable here, so Instantiate copies a game struct that
            // lacks [Serializable]. Unity serializes only structs marked [Serializable] and its
            // own built-in ones, so such a struct keeps its default in Unity's copy.
            return t.IsValueType || (t.IsClass && !t.IsAbstract && Marked(t) && t.Assembly != typeof(object).Assembly);
        }

        static bool Marked(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0;

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null reference stays null in the copy, whereas Unity's serializer fills a null
            // field of a [Serializable] class type with a new instance.
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            // Past ten levels of nesting the value becomes null without any message, whereas
            // Unity, which also stops at a depth of ten, logs a serialization depth warning.
            if (depth > 10)
                return null;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                    r.Add(CopyValue(e, map, depth + 1));
                return r;
            }
            if (!(Marked(t) || t.Assembly == stubs) || v is Delegate || t.Assembly == typeof(object).Assembly)
                return v;
            object copy;
            try
            {
                copy = Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            }
            CopyFields(v, copy, t, map, depth + 1);
            return copy;
        }
    }
}
