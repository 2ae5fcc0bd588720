// The scene, built as Unity would load it: no scene file exists, so the objects are made from the
// game's scripts. One GameObject per scene singleton (a MonoBehaviour with a static `ins`), the
// windows under ui.window, and the serialized fields filled by reflection; then Awake/OnEnable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Scene
    {
        public static readonly Assembly Game = Assembly.Load("Assembly-CSharp");

        /// <summary>Lengths of the scene arrays the code indexes (what the inspector held).</summary>
        static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
        {
            ["turret"] = 4, ["pos_turret"] = 4, ["pos_turrets"] = 4,
        };
        /// <summary>Window objects whose name is not "win_" + the script's suffix.</summary>
        static readonly Dictionary<string, string> window_names = new Dictionary<string, string>
        {
            ["ui_win_daerisave"] = "win_ralvarenSave", ["ui_win_daerisave_testerLoad"] = "win_ralvarenSave_testerLoad",
        };
        /// <summary>Scene objects that no field reaches: a script and the scene object it sits under.</summary>
        static readonly (string type, string parent)[] extras =
        {
            ("game_input_touch", "ui"), ("game_input_esc", "ui"),
        };

        /// <summary>The inspector's values for the i-th script of a scene array (the turrets: their number and skin slot).</summary>
        static void Inspector(object script, int i)
        {
            Set(script, "no", i);
            if (script.GetType().Name == "player_turret") Set(script, "skinType", Enum.Parse(Type("data_skin").GetNestedType("Type"), $"turret_{i:00}"));
        }

        /// <summary>Sets a serialized field from a plain value (Obscured fields through their conversion).</summary>
        public static void Set(object target, string field, object value)
        {
            var f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) return;
            var op = f.FieldType.GetMethod("op_Implicit", new[] { value.GetType() });
            f.SetValue(target, op != null ? op.Invoke(null, new[] { value }) : value);
        }

        static readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
        static readonly Queue<Component> to_fill = new Queue<Component>();

        public static bool tester { get; private set; }

        /// <summary>Builds the whole scene and runs Awake/OnEnable; frames are run by the caller.</summary>
        public static void Build(bool tester_build = false)
        {
            tester = tester_build;
            Reset();
            Loop.BeginLoad();
            var singletons = Game.GetTypes().Where(IsSingleton).OrderBy(t => t.Name, StringComparer.Ordinal).ToList();
            foreach (var t in singletons) Share(new GameObject(t.Name).AddComponent(t));
            foreach (var t in singletons)
                foreach (var f in SerializedFields(t).Where(f => IsGameScript(f.FieldType) && !shared.ContainsKey(f.FieldType)))
                    Share(Child(shared[t].gameObject, f.Name, f.FieldType));
            var window = Get("ui_win");
            foreach (var t in Game.GetTypes().Where(t => t.IsSubclassOf(Type("ui_win_base")) && !t.IsAbstract).OrderBy(t => t.Name, StringComparer.Ordinal))
            {
                var win = Child(window.gameObject, window_names.TryGetValue(t.Name, out var n) ? n : t.Name.Replace("ui_win_", "win_"), t);
                win.gameObject.SetActive(false);
                Share(win);
            }
            foreach (var (type, parent) in extras) Share(Child(Get(parent).gameObject, type, Type(type)));
            GameObject.placeholder_filler = c => { to_fill.Enqueue(c); FillAll(); };
            FillAll();
            var options = Type("Main").GetField("BuildOptions").GetValue(Get("Main"));
            Set(options, "TesterMod", tester);
            Set(options, "Godmod", tester);
            Loop.EndLoad();
        }

        static void FillAll() { while (to_fill.Count > 0) Fill(to_fill.Dequeue()); }

        /// <summary>Forgets the previous scene: the engine's objects and the game's static state.</summary>
        public static void Reset()
        {
            Loop.Reset();
            shared.Clear();
            to_fill.Clear();
            foreach (var t in Game.GetTypes())
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters)
                        f.SetValue(null, typeof(UnityEventBase).IsAssignableFrom(f.FieldType) ? Activator.CreateInstance(f.FieldType) : null);
        }

        public static Type Type(string name) => Game.GetType(name) ?? throw new ArgumentException("no script " + name);

        /// <summary>The scene's object of a script type (its one instance), by type name.</summary>
        public static Component Get(string type) => shared.TryGetValue(Type(type), out var c) ? c : Object.FindObjectOfType(Type(type)) as Component;
        public static T Get<T>() where T : Component => (T)Get(typeof(T).Name);

        /// <summary>A scene object by name (the first one found, active or not).</summary>
        public static GameObject Find(string name)
            => Loop.SceneObjects().FirstOrDefault(g => g.name == name)
               ?? (Game.GetType(name) != null ? Get(name)?.gameObject : null);

        static bool IsSingleton(Type t)
            => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
               && t.GetField("ins", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.FieldType == t;

        static bool IsGameScript(Type t) => typeof(Component).IsAssignableFrom(t) && t.Assembly == Game && !t.IsAbstract && !t.ContainsGenericParameters;

        static void Share(Component c)
        {
            shared.TryAdd(c.GetType(), c);
            to_fill.Enqueue(c);
        }

        static Component Child(GameObject parent, string name, Type type)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.AddComponent(type);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t.Assembly == Game; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Name.Contains('<'))
                        yield return f;
        }

        /// <summary>Fills a script's serialized fields as the inspector had them.</summary>
        static void Fill(object target)
        {
            var go = (target as Component)?.gameObject;
            foreach (var f in SerializedFields(target.GetType()))
            {
                var current = f.GetValue(target);
                if (current is Object o ? o : current != null && !(current is Array a && a.Length == 0)) continue;
                var value = Value(f.FieldType, f.Name, go, 0);
                if (value != null) f.SetValue(target, value);
            }
        }

        static object Value(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray)
            {
                var e = type.GetElementType();
                int n = lengths.TryGetValue(name, out var len) && (typeof(Object).IsAssignableFrom(e)) ? len : 0;
                var arr = Array.CreateInstance(e, n);
                for (int i = 0; i < n; i++)
                {
                    var item = IsGameScript(e) ? Child(owner, name + "_" + i, e) : Value(e, name + "_" + i, owner, depth);
                    if (IsGameScript(e)) { Inspector(item, i); to_fill.Enqueue((Component)item); }
                    arr.SetValue(item, i);
                }
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (typeof(UnityEventBase).IsAssignableFrom(type)) return Activator.CreateInstance(type);
            if (type == typeof(GameObject)) return owner == null ? null : Find(name) ?? Child(owner, name, typeof(Transform)).gameObject;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (owner == null || type.IsAbstract || type.IsInterface) return null;
                if (IsGameScript(type) && shared.TryGetValue(type, out var part)) return part;
                var c = Child(owner, name, type);
                if (type.Assembly == Game) to_fill.Enqueue(c);
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return Resources.LoadNamed(name, type) ?? Resources.LoadNamed(type.Name, type);
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(name, type);
            if (depth < 3 && type.IsClass && type.Assembly == Game && type.IsSerializable && type.GetConstructor(System.Type.EmptyTypes) != null)
            {
                var o = Activator.CreateInstance(type);
                foreach (var f in SerializedFields(type))
                    if (f.GetValue(o) == null) f.SetValue(o, Value(f.FieldType, f.Name, owner, depth + 1));
                return o;
            }
            return null;
        }
    }
}
