// Stand-in for the Unity engine: Resources, read from the JSON files in Resources/ beside the game assembly.
//
// Format: one file per asset, Resources/<path>.json.
//   A prefab:  {"type":"GameObject","name":"N","tag":"T","active":true,"isStatic":false,
//               "components":[{"type":"ScriptName","enabled":true,"fields":{"field":value,...}}],
//               "children":[ another prefab object without "type"; with "prefab":"path" it is an instance of that prefab ]}
//              with "prefab":"path" at the top it is a variant of that prefab: the components it lists that the base has
//              get their fields set, the others are added.
//   An asset:  {"type":"Material" (or a ScriptableObject class),"name":"N","fields":{...}}
// Field values: numbers, strings, booleans; enums by name; Vector2/3, Quaternion, Color and Rect as arrays of numbers;
// arrays and lists as JSON arrays; a reference to another asset is its Resources path (a string), the prefab's own path
// included (an inline Item whose gameObject is the prefab that holds it), and assets may refer to each other (an Item and
// the body whose script holds it); a reference to a
// component of the prefab itself is its type name (a string); an object for a
// reference field is an inline asset of that field's type (or of its own "type") with its "fields";
// {"width":W,"height":H} for a Texture2D is a blank texture of that size.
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
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        /// <summary>The prefab whose fields are being set, for references to its own components.</summary>
        static GameObject prefab;
        internal static readonly List<ScriptableObject> assets = new List<ScriptableObject>();

        internal static void Reset() { loaded.Clear(); assets.Clear(); }
        internal static IEnumerable<Object> Loaded() => loaded.Values.Concat(assets).Distinct().ToArray();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object o)) return o;
            string file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file)) return null;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                o = Build(doc.RootElement, null, Path.GetFileName(path), path);
            return loaded[path] = o;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static Object Load(string path, Type t) { Object o = Load(path); return t.IsInstanceOfType(o) ? o : null; }

        public static T[] LoadAll<T>(string folder) where T : Object
        {
            string dir = Path.Combine(Root, folder);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(Path.GetRelativePath(Root, f).Replace('\\', '/')[..^5]) as T).Where(x => x != null).ToArray();
        }

        /// <summary>Every live object of the type, assets included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.SceneObjects<T>(true).ToArray();

        static Type TypeOf(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
            return types[name] = t ?? throw new InvalidDataException("Unknown type in Resources: " + name);
        }

        /// <summary>A prefab loaded by path is known under it before its fields are set, so its parts may refer back to it.</summary>
        static Object Build(JsonElement e, Type fallback, string name, string path = null)
        {
            Type t = e.TryGetProperty("type", out var tp) ? TypeOf(tp.GetString()) : fallback;
            string n = e.TryGetProperty("name", out var np) ? np.GetString() : name;
            if (t == typeof(GameObject))
            {
                GameObject basedOn = e.TryGetProperty("prefab", out var b) ? Load<GameObject>(b.GetString()) : null;
                return Engine.Prefab(n, g => { if (path != null) loaded[path] = g; GameObject outer = prefab; prefab = g; Fill(g, e, basedOn != null); prefab = outer; }, basedOn);
            }
            if (t == typeof(Texture2D)) return new Texture2D(Int(e, "width"), Int(e, "height")) { objectName = n };
            Object o = (Object)Activator.CreateInstance(t, true);
            o.objectName = n;
            if (path != null) loaded[path] = o;
            if (e.TryGetProperty("fields", out var fields)) SetFields(o, fields);
            return o;
        }

        static int Int(JsonElement e, string p) => e.TryGetProperty(p, out var v) ? v.GetInt32() : 1;

        static void Fill(GameObject g, JsonElement e, bool variant = false)
        {
            if (e.TryGetProperty("tag", out var tag)) g.tag = tag.GetString();
            if (e.TryGetProperty("active", out var act)) g.selfActive = act.GetBoolean();
            if (e.TryGetProperty("isStatic", out var st)) g.isStatic = st.GetBoolean();
            var pending = new List<(Component, JsonElement)>();
            if (e.TryGetProperty("components", out var comps))
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    Type t = TypeOf(c.GetProperty("type").GetString());
                    Component comp = t == typeof(Transform) ? g.transform : variant && g.GetComponent(t) != null ? g.GetComponent(t) : g.AddComponent(t);
                    pending.Add((comp, c));
                }
            if (e.TryGetProperty("children", out var kids))
                foreach (JsonElement k in kids.EnumerateArray())
                {
                    // A child with "prefab" is an instance of that prefab (a nested prefab), its own parts added to it.
                    var child = k.TryGetProperty("prefab", out var nested) ? (GameObject)Engine.Clone(Load<GameObject>(nested.GetString()), null, null, null) : new GameObject();
                    child.name = k.GetProperty("name").GetString();
                    child.transform.SetParent(g.transform, false);
                    Fill(child, k);
                }
            foreach (var (comp, c) in pending)
            {
                if (c.TryGetProperty("enabled", out var en) && comp is Behaviour b) b.enabled = en.GetBoolean();
                if (c.TryGetProperty("fields", out var fields)) SetFields(comp, fields);
            }
        }

        static void SetFields(object o, JsonElement fields)
        {
            FieldInfo[] known = Serializer.Fields(o.GetType());
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                FieldInfo f = known.FirstOrDefault(x => x.Name == p.Name) ?? throw new InvalidDataException($"{o.GetType().Name} has no field {p.Name}");
                f.SetValue(o, Value(p.Value, f.FieldType));
            }
        }

        static float[] Floats(JsonElement e) => e.EnumerateArray().Select(x => x.GetSingle()).ToArray();

        static object Value(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Component).IsAssignableFrom(t) && e.ValueKind == JsonValueKind.String) return prefab.GetComponent(TypeOf(e.GetString()));
            if (typeof(Object).IsAssignableFrom(t))
                return e.ValueKind == JsonValueKind.String ? Load(e.GetString(), t) : Build(e, t, "");
            if (t == typeof(Vector2)) { var f = Floats(e); return new Vector2(f[0], f[1]); }
            if (t == typeof(Vector3)) { var f = Floats(e); return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0); }
            if (t == typeof(Quaternion)) { var f = Floats(e); return new Quaternion(f[0], f[1], f[2], f[3]); }
            if (t == typeof(Color)) { var f = Floats(e); return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1); }
            if (t == typeof(Rect)) { var f = Floats(e); return new Rect(f[0], f[1], f[2], f[3]); }
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt32());
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                JsonElement[] items = e.EnumerateArray().ToArray();
                Array a = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Value(items[i], et), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in e.EnumerateArray()) l.Add(Value(x, t.GetGenericArguments()[0]));
                return l;
            }
            object o = Activator.CreateInstance(t, true);
            SetFields(o, e);
            return o;
        }
    }
}
