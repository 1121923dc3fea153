// Stand-in for UnityEngine.Object (Unity engine): names, destroyed objects equal null, Destroy at end of frame, Instantiate deep-clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// A destroyed object equals null under ==, but Equals here compares references only,
        /// unlike Unity's Equals, which also treats a destroyed object as equal to null.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// This returns only the name, whereas Unity also appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Host.QueueDestroy(obj);

        /// <summary>
        /// This does nothing here, whereas Unity keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = (original as GameObject)?.transform ?? (original as Component)?.transform;
            return Clone(original, null, t?.position ?? Vector3.zero, t?.rotation ?? Quaternion.identity, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, Vector3.zero, Quaternion.identity, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, position, rotation, true);

        static T Clone<T>(T original, Transform parent, Vector3 position, Quaternion rotation, bool placed) where T : Object
        {
            GameObject source = (original as GameObject) ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            Host.hold++;
            GameObject root;
            try
            {
                root = CloneTree(source, parent, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform))
                        foreach (var f in CopiedFields(c.GetType())) f.SetValue(pair.Value, CopyValue(f.GetValue(c), map));
                root.name = source.name + "(Clone)";
                if (placed)
                {
                    root.transform.position = position;
                    root.transform.rotation = rotation;
                }
            }
            finally
            {
                Host.hold--;
            }
            Host.Refresh(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, parent) { tag = src.tag, layer = src.layer };
            go.selfActive = src.activeSelf;
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            ((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
            map[src] = go;
            map[st] = t;
            foreach (var c in src.components)
                if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
            foreach (var child in st.children) CloneTree(child.gameObject, t, map);
            return go;
        }

        internal static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        internal static IEnumerable<FieldInfo> SerializedFields(Type t) =>
            AllFields(t).Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))));

        /// <summary>
        /// Engine types copy every field, even fields marked NonSerialized, so a UnityEvent's
        /// runtime listeners reach the clone, which Unity's Instantiate does not do.
        /// </summary>
        static IEnumerable<FieldInfo> CopiedFields(Type t) =>
            IsEngine(t) ? AllFields(t) : SerializedFields(t).Where(f => Serializable(f.FieldType));

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && IsEngine(t) || ByValue(t);
        }

        static bool ByValue(Type t) => !t.IsValueType && (IsEngine(t) || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"));

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null:
                case string _:
                case Delegate _:
                    return v;
                case Object o:
                    return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(CopyValue(e, map));
                return list;
            }
            if (!ByValue(t)) return v;
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            foreach (var f in AllFields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
            return copy;
        }
    }
}
