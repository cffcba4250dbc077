// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): a plain replacement, written from
// what the plugin and the game's stand-in call, so that they run outside Unity. Frames run on a simulated clock
// when the host calls EngineLoop.Frame(); the host sets each frame's input through Input.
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

        public virtual string name { get; set; }

        // Null and destroyed objects count as false, and as equal to null.
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a || b ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>
        /// In this stub, Destroy acts at once, even mid-frame, and it also removes a Transform.
        /// Unity waits until the current frame ends to destroy the object, and it refuses to
        /// destroy a Transform.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) Destroy(child.gameObject);
                foreach (Component component in go.components.ToList()) Destroy(component);
                go.transform.parent = null;
                GameObject.all.Remove(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.Send("OnDestroy");
            }
            obj.destroyed = true;
        }

        public static Object FindObjectOfType(Type type) =>
            GameObject.all.SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => GameObject.all.SelectMany(g => g.components).OfType<T>().ToArray();

        // Runs a lifecycle method (Awake, Start, Update, OnDestroy) found by name, private ones included.
        // An exception is logged, as the engine does, and does not stop the frame.
        internal void Send(string method)
        {
            try
            {
                GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// This stub accepts any string as a tag, unlike Unity, which throws when the tag is not
        /// defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public GameObject gameObject => this;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            // Only Awake runs here. For an enabled component, Unity also calls OnEnable right
            // after Awake.
            component.Send("Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // Itself first, then its children, depth first.
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// This stub matches the whole name only, while Unity's Find also takes a path with '/' and
        /// skips inactive objects.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        /// <summary>
        /// Here position is a plain field, so it does not follow the parent. Unity's position is
        /// the world position, worked out from the parent chain.
        /// </summary>
        public Vector3 position;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Here enabled is a plain field, while in Unity setting enabled also calls OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
    }

    public class ScriptableObject : Object
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal Func<bool> resumeWhen;
        internal int yieldedInFrame;
        internal bool done => stack.Count == 0;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    /// <summary>Stand-in only: the host's handle on the engine's frames.</summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Each frame adds exactly this amount to Time.time, so 50 frames make one second. Unity
        /// adds the real frame time instead.
        /// </summary>
        public const float FrameTime = 0.02f;
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static int frame;

        // As the engine's runtime does, Assembly.Load("Assembly-CSharp.dll") finds the game's loaded assembly.
        static EngineLoop() => AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name + ".dll" == new AssemblyName(args.Name).Name);

        public static bool CoroutinesRunning => running.Count > 0;

        /// <summary>One frame: Start where due, Update, then the coroutines whose wait is over.</summary>
        public static void Frame()
        {
            frame++;
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && b.started).ToList())
            {
                if (b) b.Send("Update");
            }
            foreach (Coroutine c in running.ToList())
            {
                if (!c.owner) c.stack.Clear();
                else if (c.yieldedInFrame < frame && (c.resumeWhen == null || c.resumeWhen())) Step(c);
            }
            running.RemoveAll(c => c.done);
            Input.EndFrame();
            Time.time += FrameTime;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine to its next wait. A nested enumerator runs at once, and its caller resumes in the
        // frame that it ends. An exception ends this coroutine only, and is logged.
        private static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    c.stack.Clear();
                    break;
                }
                c.yieldedInFrame = frame;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        float until = Time.time + wait.seconds;
                        c.resumeWhen = () => Time.time >= until;
                        return;
                    case WaitUntil wait:
                        c.resumeWhen = wait.predicate;
                        return;
                    case Coroutine other:
                        c.resumeWhen = () => other.done;
                        return;
                    default:
                        c.resumeWhen = null;
                        return;
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();
        /// <summary>
        /// NextDouble never returns 1, so this stub gives values in [0, 1), while Unity's
        /// Random.value can also return 1.
        /// </summary>
        public static float value => (float)source.NextDouble();
    }

    public static class Application
    {
        /// <summary>Stand-in only: tells the host to stop.</summary>
        public static bool QuitRequested { get; private set; }
        /// <summary>
        /// This only sets the flag that the host loop reads, while Unity's Quit closes the player.
        /// </summary>
        public static void Quit() => QuitRequested = true;
    }

    public enum KeyCode
    {
        None = 0,
        Slash = 47,
    }

    /// <summary>What the player does in this frame; the host sets it, and it is cleared when the frame ends.</summary>
    public static class Input
    {
        private static KeyCode keyReleased;
        private static bool leftButtonReleased;

        public static Vector3 mousePosition { get; private set; }
        public static string inputString { get; private set; } = "";

        public static bool GetKeyUp(KeyCode key) => key != KeyCode.None && key == keyReleased;
        public static bool GetMouseButtonUp(int button) => button == 0 && leftButtonReleased;

        public static void ReleaseKey(KeyCode key) => keyReleased = key;

        public static void Click(Vector3 screenPosition)
        {
            mousePosition = screenPosition;
            leftButtonReleased = true;
        }

        public static void Type(string text) => inputString = text;

        internal static void EndFrame()
        {
            keyReleased = KeyCode.None;
            leftButtonReleased = false;
            inputString = "";
        }
    }

    /// <summary>Looks straight at the board: a screen point is the world point with the same x and y.</summary>
    public sealed class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public Ray ScreenPointToRay(Vector3 position) => new Ray(position, new Vector3(0, 0, 1));
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>Hits the first enabled collider whose box holds the ray's x and y.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // This stub takes the first enabled collider in creation order and ignores z and the
            // ray's direction. Unity reports the nearest hit along the ray.
            BoxCollider hit = Object.FindObjectsOfType<BoxCollider>().FirstOrDefault(c => c.enabled
                && Math.Abs(c.transform.position.x - ray.origin.x) <= c.size.x / 2
                && Math.Abs(c.transform.position.y - ray.origin.y) <= c.size.y / 2);
            hitInfo = new RaycastHit { transform = hit?.transform };
            return hit != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public static class SceneManager
    {
        /// <summary>Stand-in only: the game registers how each of its scenes is built.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>
        /// This stub builds the scene at once and ignores mode, so Single unloads nothing. Unity
        /// loads the scene in the next frame, and with Single it first unloads the open scenes.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => builders[sceneName]();
    }
}
