// Stand-in for the Unity engine's Resources: ScriptableObject assets come from the JSON files under
// the game's Resources/ folder (next to the program); Sprites, AudioClips, Textures, Materials and
// prefabs that no file provides come back as blank placeholders (missing art; a prefab named as a
// script holds that script).
// An asset file is one JSON object whose keys are the class's field names; "m_Script" names its class
// when it is not the class asked for (a subclass, or a folder holding several kinds); a field holding
// another asset holds that asset's name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, string> by_name;

        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Reset() { cache.Clear(); by_name = null; }

        static Dictionary<string, string> ByName
        {
            get
            {
                if (by_name != null) return by_name;
                by_name = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (Directory.Exists(Root))
                    foreach (var f in Directory.EnumerateFiles(Root, "*.json", SearchOption.AllDirectories))
                        by_name.TryAdd(Path.GetFileNameWithoutExtension(f), Rel(f));
                return by_name;
            }
        }
        static string Rel(string file) => Path.ChangeExtension(Path.GetRelativePath(Root, file), null).Replace('\\', '/');

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            var asset = LoadFile(path, type);
            if (asset != null) return type.IsInstanceOfType(asset) ? asset : null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(TextAsset)) return null;
            // Unity gives null for a path with no asset. Here that happens only when a
            // ScriptableObject or TextAsset is asked for; any other type gets a cached blank
            // placeholder, and a Load with no type makes that placeholder a GameObject.
            return Placeholder(path, type == typeof(Object) ? typeof(GameObject) : type);
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return Array.Empty<Object>();
            return Directory.EnumerateFiles(dir, "*.*", SearchOption.AllDirectories)
                .Where(f => f.EndsWith(".json") || f.EndsWith(".txt")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadFile(Rel(f), type)).Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// Unity's UnloadUnusedAssets frees unreferenced assets and returns an AsyncOperation, and
        /// UnloadAsset frees that asset's memory. Here both do nothing, and every loaded asset
        /// stays in the cache until Reset.
        /// </summary>
        public static void UnloadUnusedAssets() { }
        public static void UnloadAsset(Object asset) { }

        /// <summary>Gives a missing prefab what its prefab held, by the prefab's name (set by the host from the scene files).</summary>
        public static Action<string, GameObject> prefab_filler;

        /// <summary>A blank stand-in for a piece of art or a prefab that no file provides.</summary>
        static Object Placeholder(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out var o)) return o;
            string name = path.Split('/').Last();
            if (type == typeof(GameObject)) { o = GameObject.CreateAsset(name); prefab_filler?.Invoke(name, (GameObject)o); }
            else if (typeof(Component).IsAssignableFrom(type)) o = GameObject.CreateAsset(name).GetComponent(type);
            else { o = (Object)Activator.CreateInstance(type, true); o.name = name; }
            cache[key] = o;
            // a prefab named as its script holds that script (prefab_place_special_000)
            if (o is GameObject go && FindType(name) is Type script && typeof(MonoBehaviour).IsAssignableFrom(script) && !script.IsAbstract) go.GetComponent(script);
            return o;
        }

        static Object LoadFile(string path, Type type)
        {
            if (cache.TryGetValue(path, out var cached)) return cached;
            var file = Path.Combine(Root, path);
            if (File.Exists(file + ".txt") || (type == typeof(TextAsset) && File.Exists(file + ".json")))
            {
                var text_file = File.Exists(file + ".txt") ? file + ".txt" : file + ".json";
                return cache[path] = new TextAsset(File.ReadAllText(text_file)) { name = Path.GetFileNameWithoutExtension(text_file) };
            }
            if (!File.Exists(file + ".json")) return null;
            using var doc = JsonDocument.Parse(File.ReadAllText(file + ".json"), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            var root = doc.RootElement;
            var asset_type = root.TryGetProperty("m_Script", out var script) ? FindType(script.GetString()) : type;
            if (asset_type == null || !typeof(ScriptableObject).IsAssignableFrom(asset_type)) return null;
            var asset = (ScriptableObject)Activator.CreateInstance(asset_type, true);
            asset.name = Path.GetFileName(path);
            cache[path] = asset;
            Fill(asset, root);
            return asset;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
            return types[name] = t;
        }

        /// <summary>An asset by its name alone, as a data file or the inspector names it: a ScriptableObject from
        /// its file wherever it is under Resources/, anything else a placeholder.</summary>
        public static Object LoadNamed(string name, Type type) => Named(name, type);

        static Object Named(string name, Type type)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return ByName.TryGetValue(name, out var rel) ? LoadFile(rel, type) : null;
            return Placeholder(name, type);
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static void Fill(object target, JsonElement obj)
        {
            foreach (var prop in obj.EnumerateObject())
            {
                if (prop.Name == "m_Script") continue;
                FieldInfo f = null;
                for (var t = target.GetType(); t != null && f == null; t = t.BaseType)
                    f = t.GetField(prop.Name, Fields | BindingFlags.DeclaredOnly);
                if (f == null) throw new InvalidDataException($"{target.GetType().Name} has no field '{prop.Name}'");
                f.SetValue(target, Convert(prop.Value, f.FieldType));
            }
        }

        /// <summary>Turns a JSON value into a value of a field's type (enums by name, Obscured types from plain values).</summary>
        public static object Convert(JsonElement v, Type type)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), type);
            if (typeof(Object).IsAssignableFrom(type)) return Named(v.GetString(), type);
            if (type.IsArray)
            {
                var items = v.EnumerateArray().Select(e => Convert(e, type.GetElementType())).ToList();
                var arr = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in v.EnumerateArray()) list.Add(Convert(e, type.GetGenericArguments()[0]));
                return list;
            }
            var implicit_op = type.GetMethods(BindingFlags.Static | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType != type
                                     && Plain(m.GetParameters()[0].ParameterType, v));
            if (implicit_op != null) return implicit_op.Invoke(null, new[] { Convert(v, implicit_op.GetParameters()[0].ParameterType) });
            if (v.ValueKind == JsonValueKind.Array && (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color)))
            {
                var n = v.EnumerateArray().Select(e => (float)e.GetDouble()).ToArray();
                if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
                return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            }
            if (v.ValueKind != JsonValueKind.Object) throw new InvalidDataException($"cannot read {v.GetRawText()} as {type.Name}");
            object o = type.IsValueType || type.GetConstructor(Fields, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            Fill(o, v);
            return o;
        }

        static bool Plain(Type t, JsonElement v) => v.ValueKind switch
        {
            JsonValueKind.String => t == typeof(string),
            JsonValueKind.Number => t == typeof(double) || t == typeof(float) || t == typeof(int) || t == typeof(long),
            JsonValueKind.True or JsonValueKind.False => t == typeof(bool),
            JsonValueKind.Array => t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color),
            JsonValueKind.Object => t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color),
            _ => false
        };
    }

    public class TextAsset : Object
    {
        public TextAsset() { text = ""; }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        /// <summary>
        /// Unity gives the asset's raw bytes. Here they are the UTF-8 encoding of the text read
        /// from the file, so bytes that text decoding drops or changes (such as a byte order mark)
        /// do not come back.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }
}
