// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): loads <AppContext.BaseDirectory>/Resources (text, prefab files), else blank assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static Dictionary<string, List<string>> files;
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static void Clear() => cache.Clear();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));

        static string Key(string path) => path.Replace('\\', '/').Trim('/').ToLowerInvariant();

        static Dictionary<string, List<string>> Files()
        {
            if (files != null) return files;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            files = new Dictionary<string, List<string>>();
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string rel = Path.GetRelativePath(dir, f);
                    string key = Key(Path.Combine(Path.GetDirectoryName(rel), Path.GetFileNameWithoutExtension(rel)));
                    if (!files.TryGetValue(key, out var list)) files[key] = list = new List<string>();
                    list.Add(f);
                }
            return files;
        }

        static Object[] LoadAll(string path, Type type)
        {
            // An empty path gives "/" as the folder, which no key starts with, so nothing is
            // loaded; Unity's LoadAll("") loads the whole Resources folder.
            string folder = Key(path) + "/";
            // Each file stem directly in the folder yields an object of the asked type, made blank
            // if the file is of another kind; Unity returns only assets that really are of that
            // type.
            return Files().Keys.Where(k => k.StartsWith(folder) && k.IndexOf('/', folder.Length) < 0).Select(k => Load(k, type)).ToArray();
        }

        /// <summary>
        /// Never returns null. A path with no file still gives a blank GameObject, a TextAsset with
        /// null text, or a new instance of the asked type, named after the last path segment.
        /// Unity's Resources.Load returns null there.
        /// </summary>
        static Object Load(string path, Type type)
        {
            string key = Key(path);
            if (cache.TryGetValue((key, type), out var hit)) return hit;
            Files().TryGetValue(key, out var found);
            found = found ?? new List<string>();
            string name = found.Count > 0 ? Path.GetFileNameWithoutExtension(found[0]) : path.Replace('\\', '/').TrimEnd('/').Split('/').Last();
            string prefab = found.FirstOrDefault(f => f.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase));
            string text = found.FirstOrDefault(f => f.EndsWith(".json", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".txt", StringComparison.OrdinalIgnoreCase));
            Object result;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object) && prefab != null)
            {
                var root = cache.TryGetValue((key, typeof(GameObject)), out var g) ? (GameObject)g : BuildPrefab(prefab, name);
                cache[(key, typeof(GameObject))] = root;
                // A component type missing from the prefab root is added to it here; Unity would
                // return null.
                result = type == typeof(GameObject) || type == typeof(Object) ? root : root.GetOrAdd(type);
            }
            else if (type == typeof(TextAsset) || type == typeof(Object) && text != null)
                result = new TextAsset { name = name, text = text == null ? null : File.ReadAllText(text) };
            else
            {
                result = (Object)Activator.CreateInstance(type, true);
                result.name = name;
            }
            return cache[(key, type)] = result;
        }

        // Prefab file (none: a blank object): "<path|.> [<Component>|GameObject [field=value ...]]" a line; see the team contract.
        static GameObject BuildPrefab(string file, string name)
        {
            Host.building++;
            try
            {
                var root = new GameObject(name);
                foreach (var raw in file == null ? new string[0] : File.ReadAllLines(file))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    var go = parts[0] == "." ? root : root.transform.Find(parts[0]).gameObject;
                    if (parts.Length == 1) continue;
                    Component c = null;
                    if (parts[1] != "GameObject") c = go.AddComponent(ComponentType(parts[1]));
                    foreach (var pair in parts.Skip(2))
                    {
                        int eq = pair.IndexOf('=');
                        string field = pair.Substring(0, eq), value = pair.Substring(eq + 1);
                        if (c == null) SetObject(go, field, value);
                        else SetMember(root, c, field, value);
                    }
                }
                var filled = new HashSet<Component>();
                Component[] next;
                while ((next = root.GetComponentsInChildren<Component>(true).Where(filled.Add).ToArray()).Length > 0)
                    foreach (var c in next) Placeholders.Fill(c);
                return root;
            }
            finally
            {
                Host.building--;
            }
        }

        static void SetObject(GameObject go, string field, string value)
        {
            switch (field)
            {
                case "active": go.selfActive = bool.Parse(value); break;
                case "tag": go.tag = Unescape(value); break;
                case "layer": go.layer = int.Parse(value); break;
                case "name": go.name = Unescape(value); break;
                default: throw new InvalidDataException("no GameObject property " + field);
            }
        }

        // Component types by simple name, from the Game and Stubs assemblies.
        static Type ComponentType(string name)
        {
            if (!types.TryGetValue(name, out var t))
                types[name] = t = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "Game").Append(typeof(Object).Assembly)
                    .SelectMany(a => a.GetTypes()).FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract)
                    ?? throw new InvalidDataException("no component type " + name);
            return t;
        }

        static void SetMember(GameObject root, Component c, string name, string value)
        {
            var f = Object.AllFields(c.GetType()).FirstOrDefault(x => x.Name == name) ?? throw new InvalidDataException($"no field {name} on {c.GetType().Name}");
            f.SetValue(c, Parse(root, c, f.FieldType, name, value));
        }

        static object Parse(GameObject root, Component c, Type type, string name, string value)
        {
            Type element = Placeholders.ElementType(type);
            if (element != null)
            {
                if (int.TryParse(value, out int n) && Placeholders.IsRef(element)) return Placeholders.Sequence(c, type, name, n);
                return Placeholders.ToSequence(type, value.Split(',').Select(v => Parse(root, c, element, name, v)).ToList());
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (value.StartsWith("@")) return Load(value.Substring(1), type);
                var go = root.transform.Find(value).gameObject;
                return type == typeof(GameObject) ? go : go.GetOrAdd(type);
            }
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (type == typeof(string)) return Unescape(value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static string Unescape(string s) => s.Replace("%20", " ");
    }

    // Rule 4 of the placeholders: null serialized engine-reference fields of game scripts get blank stand-ins.
    internal static class Placeholders
    {
        internal static bool IsRef(Type t) => typeof(Object).IsAssignableFrom(t);

        static bool IsEngineRef(Type t) => IsRef(t) && Object.IsEngine(t);

        internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        /// <summary>
        /// Unity leaves an unassigned serialized reference equal to null. Here each null
        /// engine-typed reference field of a non-engine component gets a new asset or child object,
        /// and a null list or array field gets an empty one.
        /// </summary>
        internal static void Fill(Component c)
        {
            if (Object.IsEngine(c.GetType())) return;
            foreach (var f in Object.SerializedFields(c.GetType()))
                if (f.GetValue(c) == null && (IsEngineRef(f.FieldType) || ElementType(f.FieldType) is Type e && IsEngineRef(e)))
                {
                    var v = Make(c, f.FieldType, f.Name);
                    if (v != null) f.SetValue(c, v);
                }
        }

        static object Make(Component owner, Type t, string name)
        {
            if (ElementType(t) != null) return Sequence(owner, t, name, 0);
            if (t.IsAbstract) return null;
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
            {
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                return asset;
            }
            var child = new GameObject(name, owner.transform);
            return t == typeof(GameObject) ? child : (object)child.GetOrAdd(t);
        }

        internal static object Sequence(Component owner, Type t, string name, int n)
        {
            Type e = ElementType(t);
            var items = new List<object>();
            if (e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e))
            {
                var holder = new GameObject(name, owner.transform);
                for (int i = 0; i < n; i++)
                {
                    var child = new GameObject(i.ToString(), holder.transform);
                    items.Add(e == typeof(GameObject) ? child : (object)child.GetOrAdd(e));
                }
            }
            else
                for (int i = 0; i < n; i++) items.Add(e.IsAbstract ? null : Make(owner, e, i.ToString()));
            return ToSequence(t, items);
        }

        internal static object ToSequence(Type t, List<object> items)
        {
            Type e = ElementType(t);
            if (t.IsArray)
            {
                var a = Array.CreateInstance(e, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            var list = (IList)Activator.CreateInstance(t);
            foreach (var item in items) list.Add(item);
            return list;
        }
    }
}
