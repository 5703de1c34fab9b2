// Stand-in for the Unity engine, which is not rebuilt here: only the UnityEngine members that the
// game's scripts call, each doing what Unity does with them, in plain C#. Nothing is drawn, played
// or simulated; the player loop that runs the scripts is in Engine.cs, and the physics that sends
// contacts is left to the host (example/).
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // The GameObject leaves the scene at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only GameObjects can be destroyed in this stub: a component passed here throws an
            // invalid cast, unlike Unity, which destroys the component alone.
            Engine.destroyed.Add((GameObject)obj);
        }

        // Once destroyed, an object compares equal to null.
        public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) && (b is null || b.destroyed) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is taken as a tag in this stub, unlike Unity, which throws for a tag that is
        /// not defined.
        /// </summary>
        public string tag = "Untagged";
        internal readonly List<Component> components = new();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// This stub only sets the flag; Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => destroyed
            ? throw new MissingReferenceException("The GameObject '" + name + "' has been destroyed but is still accessed.")
            : components.OfType<T>().FirstOrDefault();

        // The object first, then its children, depth first.
        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        // Calls the method of that name on every script of the object, as Unity's message call does.
        public void SendMessage(string methodName, object value)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(script, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        Vector3 worldPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new();

        // Children move with their parent.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var moved = value - worldPosition;
                worldPosition = value;
                foreach (var child in children) child.position += moved;
            }
        }

        public Vector3 forward { get; private set; } = new Vector3(0f, 0f, 1f);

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

        public void LookAt(Transform target)
        {
            var towards = target.position - position;
            if (towards.magnitude > 0f) forward = towards.normalized;
        }

        // In the transform's own space.
        public void Translate(Vector3 translation)
        {
            var right = Vector3.Cross(Vector3.up, forward).normalized;
            var up = Vector3.Cross(forward, right);
            position += right * translation.x + up * translation.y + forward * translation.z;
        }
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

        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0f ? this * (1f / magnitude) : this;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);
        public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collision(GameObject gameObject) => this.gameObject = gameObject;

        public GameObject gameObject { get; }
    }

    public class MeshRenderer : Behaviour { }

    public class SkinnedMeshRenderer : Behaviour { }

    public class Camera : Behaviour { }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    // A HUD texture on its screen rectangle (pixelInset).
    public class GUITexture : Behaviour
    {
        public Rect pixelInset;

        /// <summary>
        /// The rectangle here is pixelInset alone, unlike Unity, which also places it by the
        /// object's transform position.
        /// </summary>
        public bool HitTest(Vector2 screenPosition) => enabled && pixelInset.Contains(screenPosition);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] touches = Array.Empty<Touch>();

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Application
    {
        // The build's scene list.
        static readonly string[] levels = new[] { "StartScreen" }.Concat(Enumerable.Range(1, 10).Select(n => "Level " + n)).Append("Free Roam").ToArray();

        public static string loadedLevelName { get; internal set; }
        public static int loadedLevel => Array.IndexOf(levels, loadedLevelName);
        public static int targetFrameRate;

        // No browser here: the last URL opened is kept.
        public static string lastOpenedURL;

        // The scene is loaded after the frame ends.
        public static void LoadLevel(string name) => Engine.levelToLoad = name;
        public static void LoadLevel(int index) => LoadLevel(levels[index]);

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("URL opened: " + url);
        }
    }

    // Kept in memory.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new();

        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
    }

    // No Android player here: it creates no Java object, and prints and keeps the Java class name
    // and the arguments that it was asked to create.
    public class AndroidJavaObject
    {
        public static AndroidJavaObject last;
        public readonly string className;
        public readonly object[] args;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
            last = this;
            Console.WriteLine($"Java object asked for: {className}({string.Join(", ", args)})");
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
