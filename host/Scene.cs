// The scene, built as Unity would load it: no scene file exists, so the objects are made from the
// game's scripts. One GameObject per scene singleton (a MonoBehaviour with a static `ins`), the
// windows under ui.window, the objects listed in the scene's inspector file, and the serialized
// fields filled by reflection; then Awake/OnEnable.
// The inspector's content (lists, numbers, asset references, arrays of parts) comes from the files
// in src/Resources/Scene/ (each a part of the scene; their sections are merged): "children" puts parts no field reaches under a
// scene object (a script's name — a singleton's moves its one object there —, "name:Type" — Type may be an engine component —
// or {"name", "script", "active", "values"} for a named part with its own field values; a script's field of a component type
// takes the part of its name placed under the script's object), "components" adds the components a script's object holds (a
// Button, a LineRenderer, a ui_button; "script.field" for the part a field holds), "names" names windows whose name is not "win_" +
// the script's suffix, "prefabs" lists what a missing prefab held, by its name ("Script" on the prefab itself, "child" or
// "child:Script"), and "scripts" gives, per script (or per object name no script is named after), field values in the
// data files' form (an array of objects for an array or list of scene parts makes one child per element, with those
// fields; an array of GameObjects, or a GameObject inside a serializable class, names scene objects).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Builds the scene from the game's scripts and the scene files instead of a scene asset.
    /// </summary>
    public static class Scene
    {
        public static readonly Assembly Game = Assembly.Load("Assembly-CSharp");
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Holds one component per type. TryAdd keeps the first one shared, and Get returns it.
        /// </summary>
        static readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
        /// <summary>The scene's named parts (singletons, their parts, windows, listed parts): a GameObject field of that name takes one.</summary>
        static readonly List<GameObject> parts = new List<GameObject>();
        /// <summary>
        /// Filling a component can create and enqueue more, so FillAll drains the queue until it is
        /// empty.
        /// </summary>
        static readonly Queue<Component> to_fill = new Queue<Component>();
        /// <summary>The scene files' sections: names, children, components, scripts; each maps a script or object name to its entry.</summary>
        static readonly Dictionary<string, Dictionary<string, List<JsonElement>>> inspector = new Dictionary<string, Dictionary<string, List<JsonElement>>>();

        /// <summary>
        /// A missing section or key yields nothing, not an error.
        /// </summary>
        static IEnumerable<JsonElement> Entries(string section, string key)
            => inspector.TryGetValue(section, out var entries) && entries.TryGetValue(key, out var list) ? list : Enumerable.Empty<JsonElement>();

        static void ReadSceneFiles()
        {
            inspector.Clear();
            // Files are read in ordinal name order. Lists under the same section and key from
            // several files are appended, not replaced, so their order is the same on every run.
            foreach (var file in Directory.GetFiles(Path.Combine(Resources.Root, "Scene"), "*.json").OrderBy(f => f, StringComparer.Ordinal))
                foreach (var section in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
                    foreach (var entry in section.Value.EnumerateObject())
                    {
                        if (!inspector.TryGetValue(section.Name, out var entries)) inspector[section.Name] = entries = new Dictionary<string, List<JsonElement>>();
                        if (!entries.TryGetValue(entry.Name, out var list)) entries[entry.Name] = list = new List<JsonElement>();
                        list.Add(entry.Value);
                    }
        }

        public static bool tester { get; private set; }

        /// <summary>Builds the whole scene and runs Awake/OnEnable; frames are run by the caller.</summary>
        public static void Build(bool tester_build = false)
        {
            tester = tester_build;
            Reset();
            ReadSceneFiles();
            Loop.BeginLoad();
            // Singletons are sorted by name so the scene is built the same way every run. Each
            // gets its own root object named after its type.
            var singletons = Game.GetTypes().Where(IsSingleton).OrderBy(t => t.Name, StringComparer.Ordinal).ToList();
            foreach (var t in singletons) Share(new GameObject(t.Name).AddComponent(t));
            // The filter is checked lazily. Once a field's type has been shared, later fields of
            // that type in any singleton make no second child.
            foreach (var t in singletons)
                foreach (var f in SerializedFields(t).Where(f => IsGameScript(f.FieldType) && !shared.ContainsKey(f.FieldType)))
                    Share(Child(shared[t].gameObject, f.Name, f.FieldType));
            foreach (var t in Game.GetTypes().Where(t => t.IsSubclassOf(Type("ui_win_base")) && !t.IsAbstract).OrderBy(t => t.Name, StringComparer.Ordinal))
            {
                // The window name comes from "names" if listed, otherwise the type name with
                // "ui_win_" replaced: ui_win_shop becomes win_shop.
                var name = Entries("names", t.Name).Select(n => n.GetString()).FirstOrDefault() ?? t.Name.Replace("ui_win_", "win_");
                var win = Child(Get("ui_win").gameObject, name, t);
                // Windows start hidden.
                win.gameObject.SetActive(false);
                Share(win);
            }
            // parts go under their parents once those exist (a parent may itself be a part listed elsewhere)
            var pending = (inspector.GetValueOrDefault("children") ?? new Dictionary<string, List<JsonElement>>()).ToList();
            // Each pass places the parts whose parent now exists, because a parent may be a part
            // placed in a later pass. It stops when a pass places nothing. Place always returns
            // true.
            while (pending.RemoveAll(parent => Find(parent.Key) is GameObject go && Place(go, parent.Value)) > 0) { }
            // Whatever is left names a parent that never appeared.
            if (pending.Count > 0) throw new ArgumentException("no scene object " + pending[0].Key);
            // Set only after the listed parts exist. From here on, each component passed to this
            // hook is filled at once.
            GameObject.placeholder_filler = c => { to_fill.Enqueue(c); FillAll(); };
            Resources.prefab_filler = (name, prefab) =>
            {
                // An entry naming a game script goes on the prefab itself. Any other entry makes a
                // child, with the component named after ':'.
                foreach (var part in Entries("prefabs", name).SelectMany(l => l.EnumerateArray()).Select(e => e.GetString()))
                    if (Game.GetType(part) is Type script) prefab.GetComponent(script);
                    else
                    {
                        var split = part.Split(':');
                        var child = GameObject.CreateAsset(split[0]);
                        child.transform.SetParent(prefab.transform, false);
                        if (split.Length > 1) child.GetComponent(Type(split[1]));
                    }
            };
            // Runs after both hooks are set, so parts created while filling are handled too.
            FillAll();
            // These are set after filling, so the command line wins over any value in the scene
            // files.
            var options = Type("Main").GetField("BuildOptions").GetValue(Get("Main"));
            Set(options, "TesterMod", tester);
            Set(options, "Godmod", tester);
            Loop.EndLoad();
            // Prices are keyed by name_withoutPrefix, with the fraction dropped by the int cast.
            foreach (var product in data.ins.iap.elements) UnityEngine.Purchasing.UnityPurchasing.prices[product.name_withoutPrefix] = (int)product.price;
        }

        /// <summary>Puts the parts a scene file lists under their parent: a script's name, "name:Type" (Type a script or an
        /// engine component), or {"name", "script", "active", "values"} for a named part with its own field values.</summary>
        static bool Place(GameObject parent, List<JsonElement> entries)
        {
            foreach (var part in entries.SelectMany(list => list.EnumerateArray()))
            {
                bool named = part.ValueKind == JsonValueKind.Object;
                var split = (named ? part.GetProperty("script").GetString() : part.GetString()).Split(':');
                var type = Game.GetType(split.Last()) ?? Engine(split.Last());
                // A bare singleton name moves the existing object instead of making a second one.
                // An object entry always makes a new part.
                if (!named && IsSingleton(type)) { shared[type].transform.SetParent(parent.transform, false); continue; }   // the scene's one object moves there
                // The child's name is the "name" property, otherwise the text before ':'.
                // "icon:Image" gives a child "icon" holding an Image.
                var child = Child(parent, named && part.TryGetProperty("name", out var n) ? n.GetString() : split[0], type);
                if (named && part.TryGetProperty("values", out var values)) Apply(child, values);
                // Values are applied before the active state.
                if (named && part.TryGetProperty("active", out var active)) child.gameObject.SetActive(active.GetBoolean());
                Share(child);
            }
            return true;
        }

        static void FillAll() { while (to_fill.Count > 0) Fill(to_fill.Dequeue()); }

        /// <summary>Forgets the previous scene: the engine's objects and the game's static state.</summary>
        public static void Reset()
        {
            Loop.Reset();
            shared.Clear();
            parts.Clear();
            to_fill.Clear();
            // Clears every writable static field of the game's types. UnityEvent fields get fresh
            // empty events, while consts and readonly fields are kept. Open generic types are
            // skipped, since their fields cannot be set.
            foreach (var t in Game.GetTypes())
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters)
                        f.SetValue(null, typeof(UnityEventBase).IsAssignableFrom(f.FieldType) ? Activator.CreateInstance(f.FieldType) : null);
        }

        /// <summary>An engine component type (Button, Slider, InputField, ...) by its name.</summary>
        static Type Engine(string name) => typeof(Object).Assembly.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x))
                                           ?? throw new ArgumentException("no component " + name);

        public static Type Type(string name) => Game.GetType(name) ?? throw new ArgumentException("no script " + name);

        /// <summary>The scene's object of a script type (its one instance), by type name.</summary>
        public static Component Get(string type) => shared.TryGetValue(Type(type), out var c) ? c : Object.FindObjectOfType(Type(type)) as Component;
        public static T Get<T>() where T : Component => (T)Get(typeof(T).Name);

        /// <summary>A scene object by name (the first one found, active or not), or the object of a script by its type name,
        /// or a list's cell by its script and the asset it shows (its Data): "map_place:place_field_001",
        /// or the n-th scene object of a name, counted from 1: "ui_bottom_page_inven_cell#3".</summary>
        public static GameObject Find(string name)
            => Loop.SceneObjects().FirstOrDefault(g => g.name == name)
               ?? (Game.GetType(name) != null ? Get(name)?.gameObject : null)
               ?? Cell(name)
               ?? (name.Split('#') is [var first, var n] && int.TryParse(n, out int i) && i > 0
                   ? Loop.SceneObjects().Where(g => g.name == first).ElementAtOrDefault(i - 1) : null);

        /// <summary>A list's cell by the asset it shows: "&lt;cell script&gt;:&lt;asset name&gt;" (map_place:place_special_000).</summary>
        static GameObject Cell(string name)
        {
            var split = name.Split(':');
            var type = split.Length == 2 ? Game.GetType(split[0]) : null;
            // The cell script needs a Data property whose value is an engine Object carrying the
            // asset's name.
            return type == null ? null : Object.FindObjectsOfType(type).OfType<Component>()
                .FirstOrDefault(c => (type.GetProperty("Data")?.GetValue(c) as Object)?.name == split[1])?.gameObject;
        }

        /// <summary>
        /// A singleton is a concrete MonoBehaviour with a static "ins" field of its own type.
        /// </summary>
        static bool IsSingleton(Type t)
            => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
               && t.GetField("ins", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.FieldType == t;

        static bool IsGameScript(Type t) => typeof(Component).IsAssignableFrom(t) && t.Assembly == Game && !t.IsAbstract && !t.ContainsGenericParameters;

        static void Share(Component c)
        {
            shared.TryAdd(c.GetType(), c);
            parts.Add(c.gameObject);
            to_fill.Enqueue(c);
        }

        static Component Child(GameObject parent, string name, Type type)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            // A Transform cannot be added, so the new object's own transform is returned.
            return type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.AddComponent(type);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            // Walks up the base types only while they are the game's, so engine base classes add
            // no fields. Names containing '<' are skipped.
            for (; t != null && t.Assembly == Game; t = t.BaseType)
                foreach (var f in t.GetFields(Instance | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Name.Contains('<'))
                        yield return f;
        }

        /// <summary>A field the scene file names: a serialized one of the script or of a class it derives from, else one of its own.</summary>
        static FieldInfo Field(Type t, string name) => SerializedFields(t).FirstOrDefault(f => f.Name == name) ?? t.GetField(name, Instance);

        /// <summary>Sets a field from a plain value (Obscured fields through their conversion).</summary>
        public static void Set(object target, string field, object value)
        {
            var f = target.GetType().GetField(field, Instance);
            // Uses the field type's implicit conversion from the value's type when it has one;
            // otherwise the value is stored as it is.
            var op = f.FieldType.GetMethod("op_Implicit", new[] { value.GetType() });
            f.SetValue(target, op != null ? op.Invoke(null, new[] { value }) : value);
        }

        /// <summary>Fills a script's serialized fields as the inspector had them: the scene file's values first,
        /// then scene parts, new children, placeholders and empty lists for the rest.</summary>
        static void Fill(Component target)
        {
            AddComponents(target.gameObject, target.GetType().Name);
            // Entries under the object's name are read only when that name is not a script's. A
            // singleton's object carries its type name, so its entries would otherwise be applied
            // twice.
            var named = Game.GetType(target.name) == null ? Entries("scripts", target.name) : Enumerable.Empty<JsonElement>();
            var entries = Entries("scripts", target.GetType().Name).Concat(named).ToList();
            foreach (var values in entries) Apply(target, values);
            var given = entries.SelectMany(v => v.EnumerateObject()).Select(v => v.Name).ToHashSet();
            foreach (var f in SerializedFields(target.GetType()).Where(f => !given.Contains(f.Name)))   // a field the file names (null too) keeps its value
            {
                var current = f.GetValue(target);
                // A field counts as unset when it is null, an empty array, or an engine Object
                // that compares as null.
                if (current is Object o ? o : current != null && !(current is Array a && a.Length == 0)) continue;
                var value = Value(f, target);
                if (value != null) f.SetValue(target, value);
            }
        }

        /// <summary>The components the scene file lists for a script's object ("script") or for an object a field holds ("script.field").</summary>
        static GameObject AddComponents(GameObject go, string key)
        {
            foreach (var name in Entries("components", key).SelectMany(list => list.EnumerateArray()))
            {
                var t = Game.GetType(name.GetString()) ?? Engine(name.GetString());
                if (go.GetComponent(t) == null) go.AddComponent(t);
            }
            return go;
        }

        static void Apply(Component target, JsonElement values)
        {
            foreach (var v in values.EnumerateObject())
            {
                var f = Field(target.GetType(), v.Name) ?? throw new ArgumentException($"{target.GetType().Name} has no field {v.Name}");
                bool list = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
                var e = f.FieldType.IsArray ? f.FieldType.GetElementType() : list ? f.FieldType.GetGenericArguments()[0] : null;
                if (e != null && typeof(Component).IsAssignableFrom(e))
                {
                    // Each element becomes its own child, "field_0", "field_1" and so on. Game
                    // scripts also get their own values and are queued for filling.
                    var items = v.Value.EnumerateArray().ToList();
                    var arr = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        var part = Child(target.gameObject, $"{v.Name}_{i}", e);
                        if (e.Assembly == Game) { Apply(part, items[i]); to_fill.Enqueue(part); }
                        arr.SetValue(part, i);
                    }
                    f.SetValue(target, list ? Activator.CreateInstance(f.FieldType, arr) : arr);
                }
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && v.Value.ValueKind == JsonValueKind.Object)
                {
                    // An existing component in the field is reused, and its properties are set
                    // from the object's entries.
                    var part = f.GetValue(target) as Component ?? Child(target.gameObject, v.Name, f.FieldType);
                    foreach (var p in v.Value.EnumerateObject())
                    {
                        var prop = part.GetType().GetProperty(p.Name);
                        prop.SetValue(part, Resources.Convert(p.Value, prop.PropertyType));
                    }
                    f.SetValue(target, part);
                }
                else if (f.FieldType == typeof(GameObject[]))
                    f.SetValue(target, v.Value.EnumerateArray().Select(n => Find(n.GetString()) ?? throw new ArgumentException("no scene object " + n)).ToArray());
                else f.SetValue(target, Parts(Resources.Convert(v.Value, f.FieldType), v.Value));
            }
        }

        /// <summary>A GameObject field inside a serializable class (an array's element too) names a scene object, as a GameObject[] field's names do.</summary>
        static object Parts(object value, JsonElement json)
        {
            if (json.ValueKind == JsonValueKind.Array && value is System.Collections.IList list)
                for (int i = 0; i < list.Count; i++) Parts(list[i], json[i]);
            else if (json.ValueKind == JsonValueKind.Object && value?.GetType().Assembly == Game && !(value is Object))
                foreach (var p in json.EnumerateObject())
                    if (Field(value.GetType(), p.Name) is FieldInfo f)
                        f.SetValue(value, f.FieldType == typeof(GameObject) ? Find(p.Value.GetString()) ?? throw new ArgumentException("no scene object " + p.Value) : Parts(f.GetValue(value), p.Value));
            return value;
        }

        static object Value(FieldInfo field, Component owner)
        {
            var type = field.FieldType;
            string name = field.Name;
            // A GameObject field paired with a pool gets an inactive template child holding the
            // cell script, filled like any part.
            if (type == typeof(GameObject) && CellOf(owner.GetType(), name) is Type cell)
            {
                var template = Child(owner.gameObject, name, cell);
                template.gameObject.SetActive(false);
                to_fill.Enqueue(template);
                return template.gameObject;
            }
            // Takes a named scene part first, otherwise a new empty child holding the components
            // listed under "Script.field".
            if (type == typeof(GameObject)) return parts.FirstOrDefault(g => g.name == name) ?? AddComponents(Child(owner.gameObject, name, typeof(Transform)).gameObject, owner.GetType().Name + "." + name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                // There is nothing to create for abstract or interface types, so the field stays
                // null.
                if (type.IsAbstract || type.IsInterface) return null;
                if (IsGameScript(type) && shared.TryGetValue(type, out var part)) return part;
                if (parts.FirstOrDefault(g => g.name == name && g.transform.IsChildOf(owner.transform))?.GetComponent(type) is Component placed) return placed;   // a part of its name placed under it
                var c = Child(owner.gameObject, name, type);
                AddComponents(c.gameObject, owner.GetType().Name + "." + name);
                if (type.Assembly == Game) to_fill.Enqueue(c);
                return c;
            }
            // Assets are loaded by the field's name.
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return Resources.LoadNamed(name, type);
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(name, type);
            return Empty(type, 0);
        }

        /// <summary>What Unity's serializer leaves in a field the inspector did not set: "", empty lists, new objects.</summary>
        static object Empty(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (typeof(UnityEventBase).IsAssignableFrom(type)) return Activator.CreateInstance(type);
            // The depth limit stops classes that contain themselves: levels 0 to 2 are built, and
            // deeper levels stay null. Fields holding engine Objects are left null.
            if (depth < 3 && type.IsClass && (type.Assembly == Game || type == typeof(AnimationCurve)) && type.IsSerializable && type.GetConstructor(System.Type.EmptyTypes) != null)
            {
                var o = Activator.CreateInstance(type);
                foreach (var f in SerializedFields(type))
                    if (f.GetValue(o) == null && !typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(o, Empty(f.FieldType, depth + 1));
                return o;
            }
            return null;
        }

        /// <summary>The cell script of a list's prefab: the SimplePool_element&lt;T&gt; of the script's SimplePool&lt;T&gt;
        /// that pairs with this prefab field, named after the list's script where several fit.</summary>
        static Type CellOf(Type owner, string prefab_field)
        {
            var pools = owner.GetFields(Instance).Concat<MemberInfo>(owner.GetProperties(Instance))
                .Select(m => (name: m.Name, type: m is FieldInfo fi ? fi.FieldType : ((PropertyInfo)m).PropertyType))
                .Where(p => p.type.IsGenericType && p.type.GetGenericTypeDefinition().Name == "SimplePool`1").ToList();
            if (pools.Count == 0) return null;
            // With several pools, the one whose name's last '_' segment appears in the field's
            // name is picked. Pool "pool_item" fits field "prefab_item".
            var pool = pools.Count == 1 ? pools[0] : pools.FirstOrDefault(p => prefab_field.Contains(p.name.Split('_').Last()));
            if (pool.type == null) return null;
            var element = Type("SimplePool_element`1").MakeGenericType(pool.type.GetGenericArguments());
            var cells = Game.GetTypes().Where(t => element.IsAssignableFrom(t) && !t.IsAbstract).ToList();
            // A cell type whose name starts with the owner's name is preferred, otherwise the
            // first cell found.
            return cells.FirstOrDefault(t => t.Name.StartsWith(owner.Name)) ?? cells.FirstOrDefault();
        }
    }
}
