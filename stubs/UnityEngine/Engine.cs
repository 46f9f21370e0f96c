// Stand-in for the Unity engine, which is not rebuilt: the object model, frames, messages, time,
// levels, resources and stored preferences, with only the members the game, its start and its
// tests call. Engine is the host's side: it registers levels and resources, runs frames and
// touches the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 1 / 60f;
        public static string[] layers = new string[32];
        public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        public static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        public static string prefsFile = "PlayerPrefs.txt";
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(GameObject obj, float at)> doomed = new List<(GameObject, float)>();
        internal static float time;
        internal static string nextLevel;

        static Engine() { layers[0] = "Default"; }

        public static GameObject Prefab(string name, Func<GameObject> build)
        {
            return new GameObject(name, build);
        }

        // A fresh start of the program: nothing left from before, preferences read again.
        public static void Start(string level)
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            Physics2D.touching.Clear();
            PlayerPrefs.data = null;
            Time.timeScale = 1;
            nextLevel = level;
            Frame();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
                Frame();
        }

        // A touch as a finger makes it: press at a screen point, a frame, release where the finger
        // went, two frames.
        public static void Touch(Vector3 at, Vector3 move)
        {
            Input.mousePosition = at;
            Vector3 p = Camera.main.ScreenToWorldPoint(at);
            Collider2D hit = Physics2D.Active().Where(c => c.Contains(p)).OrderBy(c => c.transform.position.z).FirstOrDefault();
            GameObject pressed = hit ? hit.gameObject : null;
            if (pressed) SendAll(pressed, "OnMouseDown");
            Frame();
            Input.mousePosition = at + move;
            if (pressed) SendAll(pressed, "OnMouseUp");
            Frame();
            Frame();
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            return objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>().ToList());
        }

        static void Frame()
        {
            time += Time.deltaTime;
            for (bool more = true; more; )
            {
                more = false;
                foreach (Behaviour b in Behaviours().Where(b => !b.awoken))
                {
                    b.awoken = more = true;
                    Send(b, "Awake");
                }
                foreach (Behaviour b in Behaviours().Where(b => b.enabled && !b.started))
                {
                    b.started = more = true;
                    Send(b, "Start");
                }
            }
            Physics2D.Simulate();
            foreach (Behaviour b in Behaviours().Where(b => b.enabled && b.started))
                Send(b, "Update");
            foreach (Routine r in routines.ToList())
                r.Step();
            foreach (var d in doomed.Where(d => d.at <= time).ToList())
            {
                doomed.Remove(d);
                d.obj.Remove();
            }
            if (nextLevel != null)
            {
                Console.WriteLine("level " + nextLevel);
                foreach (GameObject o in objects.Where(o => !o.keep).ToList())
                    o.Remove();
                string level = nextLevel;
                nextLevel = null;
                levels[level]();
            }
        }

        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(Component c, string name, object arg = null)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        internal static void SendAll(GameObject o, string name, object arg = null)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                Send(b, name, arg);
        }
    }

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public float due;

        public void Step()
        {
            // A routine ends only when its owner is destroyed; Unity also stops a coroutine when
            // its object is deactivated.
            if (!owner)
                Engine.routines.Remove(this);
            else if (Engine.time >= due)
            {
                if (!body.MoveNext())
                    Engine.routines.Remove(this);
                else if (body.Current is WaitForSeconds w)
                    due = Engine.time + w.seconds;
            }
        }
    }

    public class Object
    {
        public string name;
        internal virtual bool Alive { get { return true; } }

        static bool Dead(Object o) { return (object)o == null || !o.Alive; }
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && (object)a == (object)b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        /// <summary>
        /// This builds a new copy by running the prefab's builder instead of cloning. An object
        /// without a builder, such as a scene object, fails here, while Unity can clone any object.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject prefab = (GameObject)original;
            GameObject obj = prefab.build();
            obj.name = prefab.name + "(Clone)";
            return obj;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Only a GameObject can be destroyed here, since a component fails the cast, while
            // Unity's Destroy also removes a single component. Removal waits for the end of the
            // first frame in which Engine's time has reached the delay.
            Engine.doomed.Add(((GameObject)obj, Engine.time + t));
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            ((GameObject)obj).keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Func<GameObject> build;
        internal bool keep, removed;
        bool active = true;
        public int layer;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal GameObject(string name, Func<GameObject> build)
        {
            this.name = name;
            this.build = build;
        }

        internal override bool Alive { get { return !removed; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// This only sets a flag; Unity also sends OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        /// <summary>
        /// The new component's Awake waits for the next frame here, while Unity calls it inside
        /// AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal void Remove()
        {
            if (removed) return;
            removed = true;
            Engine.objects.Remove(this);
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Remove();
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool Alive { get { return gameObject.Alive; } }
        public Transform transform { get { return gameObject.transform; } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Console.WriteLine(message); }

        public void StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            r.Step();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(Repeat(methodName, time, repeatRate));
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Only the parents' local positions are added up; rotation and scale, which Unity applies,
        /// are ignored.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform is not null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is not null) value.children.Add(this);
                position = world;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class ExecuteInEditMode : Attribute { }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// A frame always lasts 1/60 second times timeScale here, unlike Unity's measured frame
        /// time; a 0.1 second wait is therefore 6 frames.
        /// </summary>
        public static float deltaTime { get { return Engine.Step * timeScale; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public static class Screen
    {
        public static int width = 768, height = 1280;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.nextLevel = name; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Object o;
            return Engine.resources.TryGetValue(path, out o) ? o as T : null;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// The stub keeps only int values, as key=value lines in a text file that is read on first
        /// use; Unity uses platform storage and also holds floats and strings.
        /// </summary>
        internal static Dictionary<string, int> data;

        static Dictionary<string, int> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(Engine.prefsFile)
                        ? File.ReadAllLines(Engine.prefsFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Data.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { Data[key] = value; }

        public static void Save()
        {
            File.WriteAllLines(Engine.prefsFile, Data.Select(p => p.Key + "=" + p.Value));
        }
    }
}
