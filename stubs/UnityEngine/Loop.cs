// Stand-in for the Unity engine's player loop: the MonoBehaviour life cycle in Unity's order
// (Awake/OnEnable on activation, Start before the first Update, Update, coroutines, Invoke,
// LateUpdate, deferred Destroy), frames at a fixed step, Instantiate as a copy, and answers that the
// stand-ins post to the main thread (network, ad loads) delivered at the start of a frame.
// The host and the tests drive it: Loop.BeginLoad/EndLoad around building a scene, Loop.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Loop
    {
        /// <summary>Seconds of one frame (before Time.timeScale).</summary>
        public static float step = 1f / 30f;
        public static bool loading;
        internal static bool suppress_register;
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly HashSet<GameObject> scene_set = new HashSet<GameObject>();
        static readonly List<(Object obj, float time)> destroy_queue = new List<(Object, float)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Task task, Action action)> posted = new List<(Task, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        /// <summary>Exceptions thrown by the game's scripts (Unity logs them and goes on).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static bool quitting { get; private set; }

        class Invocation { public MonoBehaviour mb; public string method; public float time; public float repeat; }

        internal static void Register(GameObject go)
        {
            if (suppress_register || go.isAsset) return;
            if (scene_set.Add(go)) { scene.Add(go); behaviours_changed = true; }
        }

        public static IEnumerable<GameObject> SceneObjects() => scene.Where(g => !g.destroyed && g.inScene).ToList();

        public static void BeginLoad() => loading = true;
        public static void EndLoad()
        {
            loading = false;
            foreach (var go in scene.ToList()) if (go.transform.parent == null && !go.destroyed) Refresh(go);
        }

        /// <summary>Runs Awake/OnEnable/OnDisable for a hierarchy whose active state may have changed.</summary>
        internal static void Refresh(GameObject go)
        {
            if (loading || go.destroyed || !go.inScene) return;
            foreach (var c in go.components.ToList())
            {
                if (c is not MonoBehaviour mb || mb.destroyed) continue;
                bool act = go.activeInHierarchy;
                if (act && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                act = go.activeInHierarchy && !mb.destroyed;
                bool want = act && mb.enabled;
                if (want && !mb.enabled_called) { mb.enabled_called = true; Call(mb, "OnEnable"); }
                else if (!want && mb.enabled_called) { mb.enabled_called = false; Call(mb, "OnDisable"); }
                if (!act) foreach (var co in mb.coroutines) co.done = true;
            }
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message method of a script, if it has one; like Unity, an exception is logged and the loop goes on.</summary>
        public static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                var ps = m.GetParameters();
                var r = m.Invoke(mb, ps.Length == 0 ? null : args.Length == ps.Length ? args : ps.Select((p, i) => i < args.Length ? args[i] : p.DefaultValue).ToArray());
                if (r is IEnumerator e && (name == "Start" || name.StartsWith("On"))) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogException(e);
        }

        static MonoBehaviour[] behaviours = Array.Empty<MonoBehaviour>();
        /// <summary>Set when a script is added or destroyed: the next frame lists the scene's scripts again.</summary>
        internal static bool behaviours_changed = true;

        static MonoBehaviour[] Behaviours()
        {
            if (behaviours_changed)
            {
                behaviours_changed = false;
                behaviours = scene.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            }
            return behaviours;
        }

        /// <summary>One frame: Start, Update, coroutines, Invoke, LateUpdate, then the destroys that are due.</summary>
        public static void Frame()
        {
            Time.Advance(step);
            RunPosted();
            var all = Behaviours();
            foreach (var mb in all)
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in all)
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "Update");
            foreach (var mb in Behaviours())
            {
                if (mb.coroutines.Count == 0) continue;
                foreach (var c in mb.coroutines.ToList()) Step(c);
                mb.coroutines.RemoveAll(c => c.done);
            }
            foreach (var inv in invokes.ToList())
            {
                if (inv.time > Time.time || !invokes.Contains(inv)) continue;
                if (inv.repeat < 0) invokes.Remove(inv); else inv.time += Math.Max(inv.repeat, 0.0001f);
                if (inv.mb.destroyed) { invokes.Remove(inv); continue; }
                Call(inv.mb, inv.method);
            }
            foreach (var mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "LateUpdate");
            foreach (var d in destroy_queue.ToList())
                if (d.time <= Time.time) { destroy_queue.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
        }

        /// <summary>Runs an action on the main thread at the start of the next frame, once the task (if any) has
        /// finished. The stand-ins' network answers come this way: a frame waits for the requests made before it,
        /// so an answer always arrives in the next frame (a fast, deterministic network).</summary>
        public static void Post(Action action, Task task = null) { lock (posted) posted.Add((task, action)); }

        static void RunPosted()
        {
            List<(Task task, Action action)> due;
            lock (posted) { due = posted.ToList(); posted.Clear(); }
            foreach (var (task, action) in due)
            {
                try { task?.Wait(); } catch (AggregateException) { }
                try { action(); }
                catch (Exception e) { Report(e); }
            }
        }

        public static void Frames(int n) { for (int i = 0; i < n && !quitting; i++) Frame(); }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void Seconds(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end && !quitting) Frame();
        }

        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
                if (c.wait != null && !c.wait()) return;
                c.wait = null;
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                int frame = Time.frameCount;
                switch (top.Current)
                {
                    case IEnumerator nested when top.Current is not CustomYieldInstruction:
                        c.stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        float until = Time.time + w.seconds;
                        c.wait = () => Time.frameCount > frame && Time.time >= until;
                        return;
                    case WaitForSecondsRealtime w:
                        float until_real = Time.realtimeSinceStartup + w.waitTime;
                        c.wait = () => Time.frameCount > frame && Time.realtimeSinceStartup >= until_real;
                        return;
                    case Coroutine other:
                        c.wait = () => Time.frameCount > frame && other.done;
                        return;
                    case CustomYieldInstruction custom:
                        c.wait = () => Time.frameCount > frame && !custom.keepWaiting;
                        return;
                    // WaitForEndOfFrame and WaitForFixedUpdate also land here, so they resume in
                    // the next frame. Unity differs: it resumes WaitForEndOfFrame at the end of
                    // the same frame and WaitForFixedUpdate after the next physics step.
                    default:
                        c.wait = () => Time.frameCount > frame;
                        return;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
            => invokes.Add(new Invocation { mb = mb, method = method, time = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour mb, string method)
            => invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method)
            => invokes.Any(i => i.mb == mb && (method == null || i.method == method));

        internal static void ScheduleDestroy(Object obj, float t) => destroy_queue.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                    foreach (var c in go.components.ToList()) if (c is not Transform) DestroyComponent(c);
                    go.destroyed = true;
                    go.transform.destroyed = true;
                    go.transform.parent?.children.Remove(go.transform);
                    scene_set.Remove(go);
                    scene.Remove(go);
                    behaviours_changed = true;
                    break;
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.enabled_called) { mb.enabled_called = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                foreach (var co in mb.coroutines) co.done = true;
                CancelInvoke(mb, null);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            behaviours_changed = true;
        }

        /// <summary>Sends a message to every script on an active object (OnApplicationPause, OnApplicationFocus...).</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in Behaviours())
                if (mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, message, args);
        }

        /// <summary>Quits as Unity does: OnApplicationQuit to every script, then no more frames.</summary>
        public static void Quit()
        {
            if (quitting) return;
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            quitting = true;
        }

        /// <summary>Run by Reset: the stand-ins forget what a new process would not have.</summary>
        public static event Action onReset;

        /// <summary>Clears the whole scene, the engine's clocks, input and loaded assets (a fresh start).</summary>
        public static void Reset()
        {
            onReset?.Invoke();
            // The objects are only flagged as destroyed, so no OnDisable or OnDestroy runs. Unity
            // differs: it sends both to the scripts of a scene that is unloaded.
            foreach (var go in scene.ToList()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            scene.Clear(); scene_set.Clear(); destroy_queue.Clear(); invokes.Clear(); exceptions.Clear();
            behaviours_changed = true;
            lock (posted) posted.Clear();
            quitting = false; loading = false;
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reload();
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string method;
        internal Func<bool> wait;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            method = routine.GetType().Name.Split('>')[0].TrimStart('<');
        }
        internal bool Holds(IEnumerator routine) => stack.Contains(routine);
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        readonly float until;
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// <summary>Instantiate: copies an object tree and the serialized fields of its components, as Unity clones.</summary>
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name + "(Clone)";
                CopyFields(original, copy, map, 0);
                return copy;
            }
            bool was_loading = Loop.loading;
            Loop.loading = true;
            GameObject root;
            try
            {
                root = CopyTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && c is not Transform) CopyFields(c, (Component)pair.Value, map, 0);
                root.name = source.name + "(Clone)";
                root.isPlaceholder = source.isPlaceholder;
                if (parent != null) root.transform.SetParent(parent, worldPositionStays && position == null);
                if (position != null) root.transform.position = position.Value;
                if (rotation != null) root.transform.rotation = rotation.Value;
            }
            finally { Loop.loading = was_loading; }
            Loop.Refresh(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, isPlaceholder = src.isPlaceholder };
            go.active_self = src.active_self;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform rs && go.transform is RectTransform rd)
            {
                rd.sizeDelta = rs.sizeDelta; rd.anchorMin = rs.anchorMin; rd.anchorMax = rs.anchorMax; rd.pivot = rs.pivot;
            }
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static readonly HashSet<Type> Bases = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        internal static bool IsSerialized(FieldInfo f)
            => !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && !f.Name.Contains('<')
               && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && !Bases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (IsSerialized(f) || (src is Component && t.Assembly == typeof(Loop).Assembly && !f.IsInitOnly))
                        f.SetValue(dst, CopyValue(f.GetValue(src), f.GetValue(dst), map, depth));
        }

        static object CopyValue(object value, object fresh, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string: return value;
                case Delegate: return fresh;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), null, map, depth + 1), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var l = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) l.Add(CopyValue(item, null, map, depth + 1));
                    return l;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || depth > 7) return value;
            if (type.IsValueType && type.Assembly == typeof(Loop).Assembly) return value;
            // A field whose class is not serializable keeps the clone's own initial value. When
            // that value is null, the clone shares the original's object, while Unity leaves such
            // a field at its initial value.
            if (!type.IsSerializable && !type.IsDefined(typeof(SerializableAttribute), false)) return fresh ?? value;
            if (type.IsValueType) return value;
            var copy = fresh != null && fresh.GetType() == type ? fresh : Activator.CreateInstance(type, true);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }
    }
}
