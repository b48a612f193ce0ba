// Stand-in for the Unity player loop, the part the host program plays: it loads the scene, plays
// frames of a given length, sets the pointer and clears the world. The example and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal const float step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static bool loaded;
        static readonly List<Timer> timers = new List<Timer>();
        static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();
        static float fixedTime;

        sealed class Timer
        {
            public MonoBehaviour owner;
            public float left;
            public Action run;
        }

        /// <summary>Takes an object and its children out of the scene: they get no messages and are not found.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true)) t.gameObject.inScene = false;
            return go;
        }

        public static void Pointer(float x, float y, bool held)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.down |= held && !Input.held;
            Input.held = held;
        }

        public static void Play(float seconds, float frame = step)
        {
            for (float t = frame; t <= seconds + 1e-4f; t += frame) Frame(frame);
        }

        /// <summary>The first frame loads the scene: every Awake and OnEnable before any Start.</summary>
        public static void Frame(float frame = step)
        {
            if (!loaded)
            {
                loaded = true;
                foreach (MonoBehaviour m in Scripts()) Wake(m);
            }
            Time.unscaledDeltaTime = frame;
            Time.deltaTime = Time.smoothDeltaTime = frame * Time.timeScale;
            foreach (MonoBehaviour m in Scripts())
            {
                if (m.awoken && !m.started && Live(m) && !doomed.Contains(m.gameObject))
                {
                    m.started = true;
                    Call(m, "Start");
                }
            }
            for (fixedTime += Time.deltaTime; fixedTime >= step - 1e-5f; fixedTime -= step)
            {
                Each("FixedUpdate");
                Physics();
            }
            Each("Update");
            // Timers carry Invoke calls and coroutine steps. A timer is dropped only when its
            // owner is destroyed, whereas Unity also stops a coroutine when its GameObject is
            // deactivated.
            foreach (Timer t in timers.ToList())
            {
                if (t.owner.Gone) timers.Remove(t);
                else if ((t.left -= Time.deltaTime) <= 1e-5f)
                {
                    timers.Remove(t);
                    t.run();
                }
            }
            Each("LateUpdate");
            foreach (Object o in doomed.ToList()) Kill(o);
            doomed.Clear();
            Input.down = false;
        }

        public static void Clear()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            doomed.Clear();
            timers.Clear();
            touching.Clear();
            PlayerPrefs.values.Clear();
            loaded = false;
            fixedTime = 0;
            Time.timeScale = 1;
            Input.held = Input.down = false;
        }

        internal static List<GameObject> Live() => objects.Where(g => g.inScene && g.activeInHierarchy).ToList();
        static List<MonoBehaviour> Scripts() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        static bool Live(MonoBehaviour m) => !m.Gone && m.gameObject.activeInHierarchy;

        static void Each(string message)
        {
            foreach (MonoBehaviour m in Scripts()) if (m.started && Live(m)) Call(m, message);
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
            }
            if (Live(m)) Call(m, "OnEnable");
        }

        internal static void Activate(GameObject go, bool on)
        {
            foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(!on))
                foreach (MonoBehaviour m in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (on) Wake(m);
                    else if (m.awoken) Call(m, "OnDisable");
        }

        /// <summary>Calls a script's method by name, with the argument when it takes one.</summary>
        internal static void Call(MonoBehaviour m, string name, object arg = null)
        {
            MethodInfo method = m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            method.Invoke(m, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        internal static void Later(MonoBehaviour owner, float seconds, Action run) => timers.Add(new Timer { owner = owner, left = seconds, run = run });

        /// <summary>Runs a coroutine up to its next yield; WaitForSeconds counts scaled time.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            // Any yield other than WaitForSeconds resumes on the next frame, where Unity would
            // wait as the yielded instruction says.
            if (routine.MoveNext()) Later(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => Step(owner, routine));
        }

        static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                g.transform.Attach(null);
                foreach (Transform t in g.transform.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Copies the object, its components' fields and its children; references inside the copy point into it.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            // Every field is copied, private ones included. Unity's Instantiate copies only
            // serialized fields, so a copy here can keep runtime state that a Unity copy would
            // not.
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, parent, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(from);
                        f.SetValue(pair.Value, v is Object o && map.TryGetValue(o, out Object mapped) ? mapped : v);
                    }
                }
            }
            if (loaded) Activate(copy, true);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.Attach(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType());
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Bodies move by their velocity, with gravity when asked; when a box on an object with a
        /// Rigidbody starts to overlap another box and one of them is a trigger, both objects' scripts
        /// get OnTriggerEnter with the other collider, once until they part.
        /// </summary>
        static void Physics()
        {
            // Unlike Unity, solid boxes pass through each other with no push and no
            // OnCollisionEnter. No OnTriggerExit or OnTriggerStay is sent, and overlap ignores
            // rotation and scale.
            List<GameObject> live = Live();
            foreach (Rigidbody b in live.SelectMany(g => g.components.OfType<Rigidbody>()).Where(b => !b.isKinematic))
            {
                if (b.useGravity) b.velocity.y -= 9.81f * step;
                b.transform.position += b.velocity * step;
            }
            List<BoxCollider> boxes = live.SelectMany(g => g.components.OfType<BoxCollider>()).ToList();
            foreach (BoxCollider a in boxes.Where(a => a.GetComponent<Rigidbody>() != null))
            {
                foreach (BoxCollider b in boxes)
                {
                    if (a.gameObject == b.gameObject || a.Gone || b.Gone) continue;
                    (int, int) key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    if (!(a.isTrigger || b.isTrigger) || !Overlap(a, b)) touching.Remove(key);
                    else if (touching.Add(key))
                    {
                        Enter(a.gameObject, b);
                        Enter(b.gameObject, a);
                    }
                }
            }
        }

        static void Enter(GameObject go, Collider other)
        {
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList()) if (Live(m)) Call(m, "OnTriggerEnter", other);
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position + a.center - (b.transform.position + b.center);
            Vector3 r = (a.size + b.size) * 0.5f;
            return Math.Abs(d.x) < r.x && Math.Abs(d.y) < r.y && Math.Abs(d.z) < r.z;
        }
    }
}
