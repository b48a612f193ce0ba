// Stand-in for the Unity engine (UnityEngine): only the members that this project's scripts, the
// example and the tests call, each doing the plain work the game relies on. Host.cs plays the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal readonly int id = ++made;
        static int made;
        internal bool destroyed;
        internal virtual bool Gone => destroyed;
        static bool Dead(Object o) => o is null || o.Gone;

        // As in Unity, a destroyed object compares equal to null and counts as false.
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;

        public static void Destroy(Object o) => Host.doomed.Add(o);
        /// <summary>
        /// The body is empty and no other scene is ever loaded, whereas Unity would keep the object
        /// through a scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }
        public static GameObject Instantiate(GameObject original, Transform parent = null) => Host.Clone(original, parent);
        public static T FindObjectOfType<T>() where T : Object => Host.Live().SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag. Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool inScene = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Sends OnEnable or OnDisable only to the scripts whose active state changes.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy && Host.loaded && inScene) Host.Activate(this, value);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour m && Host.loaded && inScene && activeInHierarchy) Host.Wake(m);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);

        /// <summary>
        /// A method that no script has is skipped silently. Unity's SendMessage reports an error
        /// when a message has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) Host.Call(m, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool Gone => destroyed || gameObject is null || gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            void Walk(Transform t)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) return;
                found.AddRange(t.gameObject.components.OfType<T>());
                foreach (Transform child in t.children) Walk(child);
            }
            Walk(transform);
            return found.ToArray();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public static void print(object message) => Console.WriteLine(message);
        public void Invoke(string methodName, float time) => Host.Later(this, time, () => Host.Call(this, methodName));
        public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);
    }

    /// <summary>World position is the parent's plus the local one; rotation and scale are only kept.</summary>
    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;

        /// <summary>Keeps the world position, as Unity does.</summary>
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            Attach(p);
            position = world;
        }

        internal void Attach(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Component
    {
        public Rect rect;
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Vector2
    {
        public float x, y;
        public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime, smoothDeltaTime, unscaledDeltaTime, timeScale = 1;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool held, down;
        /// <summary>
        /// The button argument is ignored, so every button reads as the one pointer that
        /// Host.Pointer sets. Unity tells buttons 0, 1 and 2 apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButton(int button) => held;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out object v) ? (int)v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key) => values.TryGetValue(key, out object v) ? (float)v : 0;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English }

    public static class Application
    {
        /// <summary>
        /// The language is fixed at English, so LanguageManager.getLanguageType gives 0. Unity
        /// reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Mass 1: AddForce adds force × the 0.02 s step to the velocity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;
        public void AddForce(Vector3 force) => velocity += force * Host.step;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    public class Animator : Component
    {
        public string state;
        /// <summary>
        /// Only the state name is kept and nothing is animated, unlike Unity's Animator, which
        /// switches to and plays that state.
        /// </summary>
        public void Play(string stateName) => state = stateName;
    }

    public class Texture : Object { }
    public class Font : Object { }

    public class Sprite : Object
    {
        public Texture texture;
    }

    public class HideInInspector : Attribute { }

    public class Tooltip : Attribute
    {
        public Tooltip(string text) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Font font;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class RawImage : Component
    {
        public Texture texture;
    }
}
