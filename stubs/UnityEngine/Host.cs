// Stand-in for the Unity player loop (Unity engine): the live objects, waking, messages, coroutines and the frame clock, driven by the host (example, tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool started;
        internal static int hold, building;
        internal static double now;

        public static event Action OnReset;
        public static event Action OnFrame;
        public static bool QuitRequested { get; private set; }
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToArray();

        public static void Reset()
        {
            foreach (var o in objects)
            {
                o.destroyed = true;
                foreach (var c in o.components) c.destroyed = true;
            }
            objects.Clear();
            doomed.Clear();
            coroutines.Clear();
            started = QuitRequested = false;
            hold = building = 0;
            now = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Time.deltaTime = 1 / 60f;
            Input.Clear();
            PlayerPrefs.Load();
            Resources.Clear();
            OnReset?.Invoke();
        }

        public static void Step(int frames = 1)
        {
            if (!started)
            {
                started = true;
                foreach (var o in objects.ToArray()) Refresh(o, false);
            }
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Run(float seconds) => Step((int)Math.Ceiling(seconds * 60 - 1e-4));

        public static void SetMouse(Vector3 position, bool held) => Input.Set(position, held);
        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);

        public static void Collide(GameObject target, Collider2D other, Vector2 point, Vector2 normal) =>
            SendAll(target, "OnCollisionEnter2D", new Collision2D(other, new[] { new ContactPoint2D(point, normal) }));

        public static void Trigger(GameObject target, Collider2D other) => SendAll(target, "OnTriggerEnter2D", other);

        static void SendAll(GameObject target, string message, object arg)
        {
            if (!target.activeInHierarchy) return;
            foreach (var b in target.components.OfType<MonoBehaviour>().ToArray())
                if (!b.destroyed) Send(b, message, arg);
        }

        internal static void Register(GameObject o)
        {
            if (!o.asset) objects.Add(o);
        }

        static MonoBehaviour[] Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static void Frame()
        {
            Time.frameCount++;
            // Each frame lasts exactly a sixtieth of a second times timeScale here, whereas Unity
            // measures deltaTime from real frame time.
            Time.deltaTime = Time.timeScale / 60f;
            now += Time.deltaTime;
            Input.BeginFrame();
            foreach (var b in Scripts())
                if (b.awoken && !b.started && b.enabledSent && !b.destroyed)
                {
                    b.started = true;
                    if (Send(b, "Start", null) is IEnumerator routine) StartCoroutine(b, routine);
                }
            if (Time.frameCount == 1)
                foreach (var b in Scripts()) if (b.enabledSent) Send(b, "OnApplicationFocus", true);
            // FixedUpdate runs once per frame whenever time is not paused, whereas Unity runs it
            // on its own fixed timestep, zero or more times per frame.
            if (Time.timeScale > 0) Call("FixedUpdate");
            Call("Update");
            RunCoroutines(false);
            OnFrame?.Invoke();
            Call("LateUpdate");
            RunCoroutines(true);
            while (doomed.Count > 0)
            {
                var o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
            Input.EndFrame();
        }

        static void Call(string message)
        {
            foreach (var b in Scripts())
                if (b.started && b.enabledSent && !b.destroyed) Send(b, message, null);
        }

        // Wakes (Awake, OnEnable) or puts to sleep (OnDisable) the scripts of an object and, if deep, of its children.
        internal static void Refresh(GameObject o, bool deep = true)
        {
            // Nothing wakes before the first Step here, whereas Unity calls Awake and OnEnable as
            // soon as an active object or component is created.
            if (!started || hold > 0 || o is null || o.asset || o.destroyed) return;
            foreach (var b in o.components.OfType<MonoBehaviour>().ToArray()) Refresh(b);
            if (deep)
                foreach (var child in o.transform.children.ToArray()) Refresh(child.gameObject);
        }

        // The same for one component alone, as when it is added or enabled.
        internal static void Refresh(Component c)
        {
            var o = c.gameObject;
            if (!started || hold > 0 || o.asset || o.destroyed || !(c is MonoBehaviour b) || b.destroyed) return;
            if (!b.awoken && o.activeInHierarchy)
            {
                b.awoken = true;
                Placeholders.Fill(b);
                Send(b, "Awake", null);
            }
            bool on = b.awoken && !b.destroyed && b.enabled && o.activeInHierarchy;
            if (on != b.enabledSent)
            {
                b.enabledSent = on;
                Send(b, on ? "OnEnable" : "OnDisable", null);
            }
        }

        internal static void QueueDestroy(Object o)
        {
            if (!(o is null) && !doomed.Contains(o)) doomed.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToArray()) Disable(c);
                g.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                Disable(c);
                c.gameObject?.components.Remove(c);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        static void Disable(Component c)
        {
            if (c is MonoBehaviour b && b.enabledSent)
            {
                b.enabledSent = false;
                Send(b, "OnDisable", null);
            }
            c.destroyed = true;
        }

        // Calls a message method (public or private, declared or inherited) by reflection; exceptions are logged, as Unity does.
        internal static object Send(MonoBehaviour b, string message, object arg)
        {
            var m = (arg == null ? null : Find(b.GetType(), message, 1)) ?? Find(b.GetType(), message, 0) ?? Find(b.GetType(), message, 1);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        static MethodInfo Find(Type type, string name, int count)
        {
            if (methods.TryGetValue((type, name, count), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count);
            return methods[(type, name, count)] = m;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (co.routine.MoveNext())
                {
                    co.wait = co.routine.Current;
                    co.frame = Time.frameCount;
                    co.until = now + ((co.wait as WaitForSeconds)?.seconds ?? 0) - 1e-6;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            co.done = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner == null || co.owner.gameObject == null || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                // Any yielded value other than WaitForSeconds or WaitForEndOfFrame, such as a
                // nested IEnumerator, a Coroutine or an AsyncOperation, waits one frame here,
                // whereas Unity waits until it finishes.
                bool ready = co.wait is WaitForEndOfFrame ? endOfFrame : !endOfFrame && co.frame < Time.frameCount && now >= co.until;
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Quit()
        {
            foreach (var b in Scripts()) if (b.awoken && !b.destroyed) Send(b, "OnApplicationQuit", null);
            QuitRequested = true;
        }
    }
}
