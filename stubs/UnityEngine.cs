// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems), not the engine:
// only the members that the game's scripts and its start call. No physics, rendering, audio or local
// coordinates: a sound or Debug.Log prints a line, Text and Button hold their state, and Engine is the
// stand-in's own frame loop in place of Unity's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in only: the frame loop that Unity's player runs.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        public static bool running = true;

        /// <summary>Destroys the scene, as loading a scene does, and sets time, input and the frame rate back.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) g.Die();
            doomed.Clear();
            running = true;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Application.targetFrameRate = -1;
            Input.mouseButtons = new bool[3];
        }

        static int FrameRate => Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;

        /// <summary>Start for components not yet started, Update, the coroutines, then the frame's Destroys.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            // deltaTime is computed, not measured as in Unity. It is timeScale divided by the
            // target frame rate, or by 60 when none is set.
            Time.deltaTime = Time.timeScale / FrameRate;
            Time.time += Time.deltaTime;
            MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour m in live)
                if (!m.started && m.enabled) { m.started = true; m.Call("Start"); }
            foreach (MonoBehaviour m in live)
                if (m.enabled && m.gameObject.activeInHierarchy) m.Call("Update");
            foreach (MonoBehaviour m in live) m.RunCoroutines();
            foreach (GameObject g in doomed.ToArray()) g.Die();
            doomed.Clear();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * FrameRate);
            for (int i = 0; i < frames && running; i++) Frame();
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>Clones the object, its children and its components (field values copied) into the scene.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Clone(position - original.transform.position);
            copy.name = original.name + "(Clone)";
            copy.transform.rotation = rotation;
            foreach (MonoBehaviour m in copy.GetComponentsInChildren<MonoBehaviour>()) m.Call("Awake");
            return copy;
        }

        /// <summary>Takes effect at the end of the frame; null or a destroyed object is passed over.</summary>
        public static void Destroy(GameObject obj)
        {
            // Only a GameObject can be destroyed here. Unity's Destroy also takes a single
            // component.
            if (obj) Engine.doomed.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.Scene.SelectMany(g => g.components.OfType<T>()).ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        /// <summary>Stand-in only: a prefab (an asset), with its children, is not in the scene.</summary>
        public bool prefab;
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        bool InScene => transform.parent == null ? !prefab : transform.parent.gameObject.InScene;
        internal static IEnumerable<GameObject> Scene => Engine.objects.Where(g => g.InScene && g.activeInHierarchy);

        /// <summary>
        /// This only sets the flag. Unlike Unity, no OnEnable or OnDisable is called.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public static GameObject Find(string name) => Scene.FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.Where(g => g.tag == tag).ToArray();

        internal GameObject Clone(Vector3 shift)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.position = transform.position + shift;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
            {
                // Field values are copied as they are. Unlike Unity, a reference into the
                // original's hierarchy still points at the original in the copy, and only
                // gameObject is redirected.
                Component component = c.Copy();
                component.gameObject = copy;
                copy.components.Add(component);
            }
            foreach (Transform child in transform) child.gameObject.Clone(shift).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>Leaves its parent, takes its children with it and calls OnDestroy.</summary>
        internal void Die()
        {
            if (destroyed) return;
            destroyed = true;
            transform.SetParent(null);
            Engine.objects.Remove(this);
            foreach (Transform child in transform) child.gameObject.Die();
            foreach (Component c in components)
            {
                c.destroyed = true;
                (c as MonoBehaviour)?.Call("OnDestroy");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        /// <summary>Throws once the component is destroyed, as Unity does.</summary>
        public bool enabled
        {
            get => isEnabled;
            set => isEnabled = destroyed ? throw new InvalidOperationException(GetType().Name + " has been destroyed") : value;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        sealed class Routine
        {
            internal IEnumerator body;
            internal float resumeAt;
            internal int frame;
        }

        internal bool started;
        List<Routine> routines = new List<Routine>();

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            copy.routines = new List<Routine>();
            return copy;
        }

        internal object Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        /// <summary>Runs the named IEnumerator method to its first yield at once.</summary>
        public void StartCoroutine(string methodName)
        {
            Routine routine = new Routine { body = (IEnumerator)Call(methodName) };
            routines.Add(routine);
            Step(routine);
        }

        public void StopAllCoroutines() => routines.Clear();

        void Step(Routine routine)
        {
            routine.frame = Time.frameCount;
            if (!routine.body.MoveNext()) routines.Remove(routine);
            else routine.resumeAt = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        /// <summary>Goes on while the component is disabled; a coroutine steps at most once a frame.</summary>
        internal void RunCoroutines()
        {
            foreach (Routine routine in routines.ToArray())
                if (routines.Contains(routine) && routine.frame < Time.frameCount && Time.time >= routine.resumeAt)
                    Step(routine);
        }
    }

    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// This is a world position only. Unlike Unity, moving a parent does not move its children.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        /// <summary>
        /// The enumeration walks a copy of the list, so children can be re-parented or destroyed
        /// during a loop. Unity enumerates the live children.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>The angles add up: exact for turns about one axis, which is all the game makes.</summary>
        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(Dot(this, this));

        public void Normalize() => this = magnitude > 1e-5f ? this / magnitude : zero;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector2 normalized
        {
            get
            {
                float m = (float)Math.Sqrt(x * x + y * y);
                return m > 1e-5f ? this * (1 / m) : new Vector2(0, 0);
            }
        }

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    /// <summary>Holds Euler angles only: the game reads no other part of a rotation.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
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

        public static Color green => new Color(0, 1, 0);
        public static Color red => new Color(1, 0, 0);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            direction.Normalize();
            this.direction = direction;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Plane
    {
        Vector3 normal;
        float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            inNormal.Normalize();
            normal = inNormal;
            distance = -Vector3.Dot(inNormal, inPoint);
        }

        /// <summary>True when the ray meets the plane ahead of its origin, at distance enter.</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            enter = Math.Abs(along) < 1e-6f ? 0 : (-Vector3.Dot(ray.origin, normal) - distance) / along;
            return enter > 0;
        }
    }

    /// <summary>Looks straight down (-y), the screen's up along +z; fieldOfView spans Screen.height.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        float UnitsPerPixel => (float)Math.Tan(fieldOfView * Math.PI / 360) / (Screen.height / 2f);

        public Ray ScreenPointToRay(Vector3 pos) =>
            new Ray(transform.position, new Vector3((pos.x - Screen.width / 2f) * UnitsPerPixel, -1, (pos.y - Screen.height / 2f) * UnitsPerPixel));

        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            float depth = transform.position.y - pos.y;
            return new Vector3((pos.x - transform.position.x) / depth / UnitsPerPixel + Screen.width / 2f,
                (pos.z - transform.position.z) / depth / UnitsPerPixel + Screen.height / 2f, depth);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 800 by 600 pixels, which the camera mapping and all aim
        /// coordinates assume.
        /// </summary>
        public static int width = 800, height = 600;
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
        public static int frameCount;
    }

    /// <summary>The mouse is set by the start; there are no touches.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool[] mouseButtons = new bool[3];
        public static Touch[] touches = new Touch[0];
        public static bool GetMouseButton(int button) => mouseButtons[button];
    }

    public struct Touch
    {
        public int fingerId;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = random.NextDouble() * 2 * Math.PI, r = Math.Sqrt(random.NextDouble());
                return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Unlike Unity's player, the process does not end here. The flag stops Engine.Run and the
        /// example's command loop.
        /// </summary>
        public static void Quit() => Engine.running = false;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// vSyncCount is stored but has no effect: only targetFrameRate sets the frame length.
        /// </summary>
        public static int vSyncCount;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Unlike Unity, the attribute adds no component. The required type is ignored.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Nothing is drawn, so no pointer is ever over the UI.</summary>
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public bool IsPointerOverGameObject(int pointerId) => false;
        public bool IsPointerOverGameObject() => false;
    }
}
