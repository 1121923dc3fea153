// Stand-in for UnityEngine.GameObject (Unity engine): name, tag, layer, active state and the component list (its transform first).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, selfActive = true;

        public GameObject(string name) : this(name, null)
        {
        }

        internal GameObject(string name, Transform parent)
        {
            this.name = name;
            asset = Host.building > 0 || (parent != null && parent.gameObject.asset);
            // Every object gets a RectTransform here, whereas Unity gives an object made with new
            // GameObject a plain Transform.
            transform = new RectTransform();
            transform.go = this;
            components.Add(transform);
            Host.Register(this);
            if (parent != null) transform.SetParent(parent, false);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            Host.Refresh(c);
            return c;
        }

        /// <summary>
        /// When no live component of the type is found, this stub adds one of that type (if it is a
        /// concrete Component) and returns it, unlike Unity, which returns null.
        /// </summary>
        public T GetComponent<T>() => (T)(object)GetOrAdd(typeof(T));

        internal Component GetOrAdd(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) ? null : AddComponent(type);
        }

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents<T>());
            foreach (var child in transform.children) child.gameObject.Collect(found, includeInactive);
        }

        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Host.Send(b, methodName, value);
        }

        public static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }
}
