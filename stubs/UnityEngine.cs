// Stand-in for the Unity engine (UnityEngine), which is not rebuilt: only what src/ calls of it,
// with a small player loop (Player) that a host program drives a fixed step at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Networking { }

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj, float t = 0) => Player.destroys.Add((obj, Time.time + t));
        /// <summary>
        /// This body is empty, unlike Unity, which keeps the object alive across scene loads; here
        /// Reset destroys such an object like any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        // As in the engine, a destroyed object compares equal to null.
        static bool Alive(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Player.scene.Add(this);
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (var type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        /// <summary>
        /// This only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var component = Attach((Component)Activator.CreateInstance(type));
            Player.Call(component, "Awake");
            return component;
        }
        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// A tag that was never defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Player.scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Player.Step(new Player.Routine { owner = this, it = routine });
    }

    public class AudioClip : Object { public float length; }
    public class Sprite : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        float end;
        public bool isPlaying => Time.time < end;
        /// <summary>
        /// No sound is produced here: isPlaying stays true until Time.time reaches clip.length
        /// seconds after Play, so a 2-second clip ends after 100 frames.
        /// </summary>
        public void Play() => end = Time.time + clip.length;
        public void Stop() => end = Time.time;
    }

    public struct Vector3 { public float x, y, z; }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
    public class WaitForEndOfFrame { }
    public class ExecuteInEditMode : Attribute { }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// deltaTime is fixed here at 0.02 for every frame, unlike Unity, where it varies with real
        /// frame time.
        /// </summary>
        public static readonly float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string persistentDataPath { get; } = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "persistent")).FullName;
        /// <summary>
        /// This only logs the address and opens nothing, unlike Unity, which opens the URL.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        /// <summary>The stand-in runs as an Android phone unless a test sets another platform.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    /// <summary>
    /// The engine's player loop for a host program: it runs frames of a fixed step and passes taps
    /// on; an exception thrown by a script is logged and the game goes on.
    /// </summary>
    public static class Player
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public float resumeAt;
            public bool endOfFrame;
        }

        /// <summary>Destroys everything, as when the game is launched anew.</summary>
        public static void Reset()
        {
            scene.ForEach(MarkDestroyed);
            scene.Clear();
            destroys.Clear();
            routines.Clear();
            Time.time = 0;
            Application.platform = RuntimePlatform.Android;
            EasyMobile.RuntimeManager.initialized = false;
        }

        public static void Tap(GameObject button)
        {
            if (button.activeInHierarchy) Safe(() => button.GetComponent<UI.Button>().onClick.Invoke());
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Frame();
        }

        /// <summary>
        /// FixedUpdate runs exactly once per frame here, unlike Unity, where the number of calls
        /// per frame depends on elapsed time.
        /// </summary>
        public static void Frame()
        {
            var behaviours = scene.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            foreach (var method in new[] { "Start", "FixedUpdate", "Update" })
                foreach (var b in behaviours) Send(b, method);
            foreach (var r in routines.Where(r => !r.endOfFrame && r.resumeAt <= Time.time).ToList()) Resume(r);
            foreach (var r in routines.Where(r => r.endOfFrame).ToList()) Resume(r);
            foreach (var d in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(d);
                d.obj.destroyed = true;
                if (d.obj is Component c) c.gameObject.components.Remove(c);
                if (d.obj is GameObject g)
                {
                    MarkDestroyed(g);
                    scene.Remove(g);
                }
            }
            Time.time += Time.deltaTime;
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
        }

        // A behaviour runs, and its coroutines go on, only while it and its object are alive and active.
        static bool Running(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        // Start runs once, before the first Update.
        static void Send(MonoBehaviour b, string method)
        {
            if (!Running(b) || b.started != (method != "Start")) return;
            b.started = true;
            Call(b, method);
        }

        internal static void Call(object target, string method) =>
            Safe(() => target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null));

        static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException) e = e.InnerException;
                Debug.Log(e.GetType().Name + ": " + e.Message);
            }
        }

        // A coroutine stops when its object is destroyed or inactive, as in the engine.
        static void Resume(Routine r)
        {
            if (!Running(r.owner)) routines.Remove(r);
            else Step(r);
        }

        internal static void Step(Routine r)
        {
            bool more = false;
            Safe(() => more = r.it.MoveNext());
            routines.Remove(r);
            if (!more) return;
            routines.Add(r);
            r.endOfFrame = r.it.Current is WaitForEndOfFrame;
            r.resumeAt = Time.time + (r.it.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }
}
