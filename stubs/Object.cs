// Stand-in for the Unity engine's objects, components, messages and frame loop: only what the
// scripts and the start call. Engine is the stand-in's own: it holds the scene and runs frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T[] FindObjectsByType<T>() => Engine.Components<T>();

        public static void Destroy(Object obj)
        {
            // Here the object leaves the scene at once and a component passed in is ignored; Unity
            // removes either one, after the current frame.
            if (obj is GameObject gameObject)
                Engine.objects.Remove(gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Send(component, "Awake");
            Engine.Send(component, "OnEnable");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

        /// <summary>
        /// Only the flag changes here: Unity also sends OnDisable or OnEnable and stops the
        /// children along with the object.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.objects.Contains(this))
                return;
            // A method that no component has is skipped silently, whereas Unity's SendMessage logs
            // an error by default.
            foreach (var component in components.ToArray())
                Engine.Send(component, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    /// <summary>
    /// Position is the parent's position plus localPosition; rotation is the object's own.
    /// </summary>
    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => _parent;
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            // Here the parent's rotation doesn't turn the local offset, as it does in Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 right => rotation * new Vector3(1f, 0f, 0f);
        public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);

        public Vector3 TransformVector(Vector3 vector) => rotation * vector;

        // Adding to the Euler angles is exact for a turn about z alone, the only one the scripts make.
        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            rotation = Quaternion.Euler(eulerAngles.x + xAngle, eulerAngles.y + yAngle, eulerAngles.z + zAngle);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine, frame = Engine.frame };
            if (routine.MoveNext())
                Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
    }

    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        internal static int frame;

        public static void NewScene()
        {
            objects.Clear();
            coroutines.Clear();
            started.Clear();
            Physics.touching.Clear();
            frame = 0;
        }

        /// <summary>
        /// Starts the objects that have not started yet, then runs that many frames.
        /// </summary>
        public static void Run(int frames)
        {
            StartNew();
            for (int i = 0; i < frames; i++)
            {
                frame++;
                StartNew();
                SendAll("FixedUpdate");
                Physics.Simulate();
                SendAll("Update");
                foreach (var coroutine in coroutines.ToArray())
                {
                    if (coroutine.frame >= frame || !coroutines.Contains(coroutine))
                        continue;
                    if (!objects.Contains(coroutine.owner.gameObject) || !coroutine.owner.gameObject.activeSelf)
                        continue;
                    // Each resume comes one frame later whatever the routine yielded, so a
                    // WaitForSeconds is not waited out; Unity also stops, rather than pauses, the
                    // coroutines of an inactive object.
                    if (!coroutine.routine.MoveNext())
                        coroutines.Remove(coroutine);
                }
                SendAll("ProcessAnimation");
                SendAll("LateUpdate");
            }
        }

        internal static T[] Components<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();

        internal static void Send(Component component, string message, object value = null)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Throw(e.InnerException);
            }
        }

        private static void StartNew()
        {
            foreach (var component in Components<Component>())
            {
                if (started.Add(component))
                    Send(component, "Start");
            }
        }

        private static void SendAll(string message)
        {
            foreach (var gameObject in objects.Where(o => o.activeSelf).ToArray())
                gameObject.SendMessage(message);
        }
    }
}
