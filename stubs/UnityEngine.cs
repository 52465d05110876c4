// Stand-in of Unity's UnityEngine for running the project's scripts here; it is not Unity. It holds
// one scene per process and does only the engine's part that the scripts and the example host call:
// objects and components, Find, Instantiate and Destroy, the frame order, input, time, the screen,
// the orthographic camera and ray casts against box colliders and lines baked into meshes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            // The rotation argument is ignored here; Unity also applies it to the clone.
            GameObject clone = Instantiate(original, parent);
            clone.transform.position = position;
            return clone;
        }

        // Copies the object with its children and components, then wakes the copy's behaviours.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, parent, map);
            clone.name += "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && p.Key is not Transform))
            {
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            PlayerLoop.Wake(clone);
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name) { activeSelf = original.activeSelf };
            clone.transform.SetParent(parent);
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component component in original.components.Where(c => c is not Transform))
            {
                map[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        // A behaviour gets its public and serialized fields, as Unity serializes them; the stand-in's
        // own components get all of theirs. References inside the copied object point to the copy.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool all = from is not MonoBehaviour;
            for (Type type = from.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!all && (field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType) || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))))
                    {
                        continue;
                    }
                    object value = field.GetValue(from);
                    if (value is Object obj && map.TryGetValue(obj, out Object copy))
                    {
                        value = copy;
                    }
                    else if (value is Array array)
                    {
                        value = array.Clone();
                    }
                    field.SetValue(to, value);
                }
            }
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            PlayerLoop.destroys.Add(obj);
        }

        public override bool Equals(object other) => other is Object obj ? this == obj : other is null && destroyed;

        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            PlayerLoop.objects.Add(this);
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            // Before PlayerLoop.Load no Awake runs here, while Unity calls Awake as soon as a
            // component is added to an active object.
            PlayerLoop.Wake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is called here, unlike Unity.
            activeSelf = value;
            PlayerLoop.Wake(this);
        }

        // Walks the hierarchy by the path's names from a root, and finds active objects only.
        public static GameObject Find(string path)
        {
            // A name without '/' matches only root objects here, while Unity finds an active
            // object of that name at any depth.
            IEnumerable<Transform> level = PlayerLoop.objects.Where(o => o.transform.parent == null).Select(o => o.transform);
            Transform found = null;
            foreach (string part in path.Split('/'))
            {
                found = level.FirstOrDefault(t => t.name == part && t.gameObject.activeInHierarchy);
                if (found == null)
                {
                    return null;
                }
                level = found.children;
            }
            return found.gameObject;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 localPosition;

        public Vector3 localScale = new Vector3(1, 1, 1);

        public new string name => gameObject.name;

        public Vector3 position
        {
            // World position adds the parents' local positions only, ignoring their scale and
            // rotation, unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent; Unity's
        /// SetParent keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        // A child by name, active or not.
        public Transform Find(string childName)
        {
            // Matches a direct child's name only; Unity's Transform.Find also takes a path with
            // '/'.
            return children.FirstOrDefault(c => c.name == childName);
        }

        // The object's own components and its active children's.
        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.components.OfType<T>().Concat(children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
        }
    }

    // Loads the scene and plays it frame by frame, in Unity's order.
    public static class PlayerLoop
    {
        /// <summary>
        /// Each frame adds a fixed 0.1 seconds of time, where Unity measures real time.
        /// </summary>
        const double frameTime = 0.1;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroys = new List<Object>();
        static bool loaded;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The serialized fields are set by then; Awake runs on every active behaviour.
        public static void Load()
        {
            loaded = true;
            foreach (GameObject obj in objects.ToList())
            {
                Wake(obj);
            }
        }

        // Awake for behaviours of an active object that have not had it.
        internal static void Wake(GameObject obj)
        {
            if (!loaded || !obj.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in obj.transform.GetComponentsInChildren<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        public static void Frame()
        {
            List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (string method in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy && !b.gameObject.destroyed))
                {
                    Call(behaviour, method);
                }
            }
            // Only game objects in the list are destroyed. A component passed to Destroy is
            // cleared from the list untouched, where Unity removes the component.
            foreach (GameObject obj in destroys.OfType<GameObject>().ToList())
            {
                DestroyNow(obj);
            }
            destroys.Clear();
            Input.EndFrame();
            Time.timeAsDouble += frameTime;
        }

        static void DestroyNow(GameObject obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            foreach (Transform child in obj.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().Where(b => b.awoken))
            {
                Call(behaviour, "OnDestroy");
            }
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            obj.transform.SetParent(null);
            objects.Remove(obj);
        }

        // An exception in a script is logged and the play goes on, as in Unity.
        static void Call(MonoBehaviour behaviour, string name)
        {
            if (!methods.TryGetValue((behaviour.GetType(), name), out MethodInfo method))
            {
                method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                methods[(behaviour.GetType(), name)] = method;
            }
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        // Empties the scene, input and time, for the next scene in the same process.
        public static void Reset()
        {
            objects.Clear();
            destroys.Clear();
            loaded = false;
            Input.heldKeys.Clear();
            Input.mouseHeld = false;
            Input.EndFrame();
            Time.timeAsDouble = 0;
        }
    }

    public static class Time
    {
        public static double timeAsDouble { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 × 1080 screen, where Unity reports the real window size.
        /// </summary>
        public static int width => 1920;

        public static int height => 1080;
    }

    public enum KeyCode
    {
        A, D, E, K, S, W, Z, UpArrow, DownArrow, RightShift, RightControl
    }

    // The host sets what is held for the next frame; a key is down in the first frame it is held.
    public static class Input
    {
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        public static bool mouseHeld;
        public static Vector3 mousePosition { get; set; }
        static readonly HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        static bool mouseBefore;

        public static bool GetKey(KeyCode key) => heldKeys.Contains(key);

        public static bool GetKeyDown(KeyCode key) => heldKeys.Contains(key) && !heldBefore.Contains(key);

        /// <summary>
        /// The button number is ignored: every button reports the one held flag, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => mouseHeld;

        public static bool GetMouseButtonDown(int button) => mouseHeld && !mouseBefore;

        internal static void EndFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(heldKeys);
            mouseBefore = mouseHeld;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 left => new Vector3(-1, 0);

        public static Vector3 right => new Vector3(1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);

        public static Vector3 operator *(float k, Vector3 a) => a * k;

        public static Vector3 operator /(Vector3 a, float k) => new Vector3(a.x / k, a.y / k, a.z / k);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();

        public Quaternion normalized => this;
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);

        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time)
        {
            this.color = color;
            this.time = time;
        }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = Array.Empty<GradientColorKey>();
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
        public bool enabled = true;
    }

    public class Mesh : Object
    {
        internal Vector3[] points = Array.Empty<Vector3>();
        internal float width;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = Array.Empty<Vector3>();
        public float widthMultiplier = 1;
        public Gradient colorGradient;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public Vector3 GetPosition(int index) => positions[index];

        /// <summary>
        /// Only the positions and width are kept, for MeshCollider. useTransform is ignored, and no
        /// vertices or triangles are built as in Unity.
        /// </summary>
        public void BakeMesh(Mesh mesh, bool useTransform = false)
        {
            mesh.points = (Vector3[])positions.Clone();
            mesh.width = widthMultiplier;
        }
    }

    public abstract class Collider : Component
    {
        internal abstract bool Hit(float x, float y);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size, center;

        internal override bool Hit(float x, float y)
        {
            Vector3 scale = transform.localScale, position = transform.position;
            return Math.Abs(x - position.x - center.x * scale.x) <= Math.Abs(size.x * scale.x) / 2
                && Math.Abs(y - position.y - center.y * scale.y) <= Math.Abs(size.y * scale.y) / 2;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        // Within half the line's width of one of its pieces.
        internal override bool Hit(float x, float y)
        {
            if (sharedMesh == null)
            {
                return false;
            }
            Vector3[] p = sharedMesh.points;
            for (int i = 0; i + 1 < p.Length; ++i)
            {
                double dx = p[i + 1].x - p[i].x, dy = p[i + 1].y - p[i].y;
                double length = dx * dx + dy * dy;
                double t = length == 0 ? 0 : Math.Clamp(((x - p[i].x) * dx + (y - p[i].y) * dy) / length, 0, 1);
                double ex = x - p[i].x - t * dx, ey = y - p[i].y - t * dy;
                if (ex * ex + ey * ey <= sharedMesh.width * sharedMesh.width / 4)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        // The camera looks along z, so a ray hits what lies under its point of the plane.
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            // The ray's direction and the colliders' z are ignored: every active collider whose
            // shape covers the origin's x and y is hit.
            return PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>())
                .Where(c => c.Hit(ray.origin.x, ray.origin.y)).Select(c => new RaycastHit { collider = c }).ToArray();
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first active object with a Camera, where Unity picks the enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // The plane point under a pixel of the orthographic camera.
        public Ray ScreenPointToRay(Vector3 pixel)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 origin = transform.position + new Vector3((pixel.x - Screen.width / 2f) * unit, (pixel.y - Screen.height / 2f) * unit);
            return new Ray { origin = origin, direction = new Vector3(0, 0, 1) };
        }
    }
}
