// Stand-in for the Unity engine, written from the calls that the project's scripts make: a scene of game
// objects and components, played frame by frame through Engine.PlayFrame. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.Live().FirstOrDefault(type.IsInstanceOfType);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] found = Engine.Live().Where(type.IsInstanceOfType).ToArray();
            Array objects = Array.CreateInstance(type, found.Length);
            Array.Copy(found, objects, found.Length);
            return (Object[])objects;
        }

        // The scripts destroy whole game objects: each leaves the scene with its children and components.
        public static void DestroyImmediate(Object obj)
        {
            // Only a GameObject can be destroyed in this stub, and a component throws an invalid
            // cast; Unity's DestroyImmediate also takes a single component and removes just that
            // one.
            GameObject gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                DestroyImmediate(child.gameObject);
            }
            gameObject.transform.parent = null;
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            Engine.scene.Remove(gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.scene.Add(this);
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            // The name is copied once here, so renaming the game object later leaves its
            // components' names behind; in Unity a component's name is always its game object's
            // name.
            component.name = name;
            component.gameObject = this;
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null) found = child.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root { get { return parent == null ? this : parent.root; } }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Coroutine { owner = this, routine = routine });
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The engine's own part: plays one frame of the scene.
    public static class Engine
    {
        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int frame;
            public float resumeAt;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        private static int frameCount;

        internal static IEnumerable<Component> Live()
        {
            return scene.ToArray().SelectMany(g => g.components.ToArray()).Where(c => c);
        }

        internal static void Call(Component component, string method)
        {
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, null);
        }

        internal static void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext()) return;
            // Only WaitForSeconds delays a coroutine in this stub, and any other yielded value, a
            // nested IEnumerator included, just resumes it on the next frame; Unity runs a yielded
            // IEnumerator as a nested coroutine first.
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.frame = frameCount;
            coroutine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            coroutines.Add(coroutine);
        }

        // Moves Time on by deltaTime, starts the components that have not started, updates them all, then
        // resumes the coroutines that are due.
        public static void PlayFrame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Live().OfType<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Live().OfType<MonoBehaviour>())
            {
                Call(behaviour, "Update");
            }
            List<Coroutine> due = coroutines.Where(c => c.frame < frameCount && Time.time >= c.resumeAt).ToList();
            coroutines = coroutines.Except(due).ToList();
            foreach (Coroutine coroutine in due.Where(c => c.owner))
            {
                Resume(coroutine);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }
}
