// A stand-in for the Unity engine (the host), which no registry serves: objects, components and the
// player loop, only as far as the game's scripts, the start and the tests use them.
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

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.localRotation);

        // Copies the object and its components with their field values into the scene.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity, children are not copied and fields are copied shallowly, so a
            // reference to an object or component inside the original still points at the original
            // rather than the clone.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = original.activeSelf };
            copy.components.Clear();
            foreach (var c in original.components) copy.components.Add(c.CopyTo(copy));
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            return copy;
        }

        // The object goes at the end of the frame in which t seconds have passed; the earliest time asked for holds.
        public static void Destroy(GameObject obj, float t = 0)
        {
            if (obj != null) obj.destroyAt = Math.Min(obj.destroyAt, Time.time + t);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        internal float destroyAt = float.MaxValue;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        // As the engine's serializer does, a public List or array field left null gets an empty one.
        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake is called here, while Unity calls Awake during AddComponent; the first call
            // the stub makes is Start, in a later Frame.
            var c = new T { gameObject = this };
            foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            components.Add(c);
            return c;
        }

        public void SendMessage(string methodName, object value)
        {
            // A message nobody receives is ignored, whereas Unity by default logs an error.
            foreach (var c in components.ToArray()) Engine.Call(c, methodName, value);
        }

        /// <summary>
        /// Only exact names; Unity's Find also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject go)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = go;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position, localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent;

        // Positions are kept as they are set: a child does not move with its parent.
        public void SetParent(Transform p, bool worldPositionStays = true) => parent = p;
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(new Vector3(x, y, z));
        public void Translate(Vector3 translation) => position = position + localRotation * translation;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Console.Error.WriteLine(message);
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add((this, methodName, Time.time + time, repeatRate));
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.target == this && i.method == methodName);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        /// <summary>
        /// The first step runs at once, as in Unity, but a yield null from a routine started in
        /// Start or Update is resumed in the same frame's coroutine pass, where Unity waits a
        /// frame; nothing is returned, unlike Unity's Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    }

    // The player loop, which the host runs one frame at a time.
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time, float repeat)> invokes = new();
        internal static readonly List<(MonoBehaviour target, IEnumerator routine, float time)> coroutines = new();
        internal static int frame, levelFrame;
        internal static string next;

        // A prefab: kept out of the scene, not updated or found, copied into it by Instantiate.
        public static GameObject Prefab(GameObject o)
        {
            scene.Remove(o);
            return o;
        }

        public static void Frame()
        {
            ChangeScene();
            var behaviours = scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var c in behaviours)
                if (!c.started && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            foreach (var c in behaviours)
                if (c.started && c.gameObject.activeInHierarchy) Call(c, "Update");
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(i);
                if (i.repeat > 0) invokes.Add((i.target, i.method, i.time + i.repeat, i.repeat));
                Call(i.target, i.method);
            }
            foreach (var c in coroutines.Where(c => c.time <= Time.time).ToArray())
            {
                coroutines.Remove(c);
                Step(c.target, c.routine);
            }
            scene.RemoveAll(Destroyed);
            Input.key = null;
            frame++;
            ChangeScene();
        }

        static bool Destroyed(GameObject o) =>
            o.destroyAt <= Time.time || o.transform.parent != null && Destroyed(o.transform.parent.gameObject);

        // Every object of the old scene goes, statics stay, and the host's builder makes the new one.
        static void ChangeScene()
        {
            if (next == null) return;
            scene.Clear();
            invokes.Clear();
            coroutines.Clear();
            SceneManagement.SceneManager.current = next;
            next = null;
            levelFrame = frame;
            SceneManagement.SceneManager.builds[SceneManagement.SceneManager.current]();
        }

        internal static void Step(MonoBehaviour target, IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((target, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        // Start, Update and invoked methods are private: they are called by name.
        internal static void Call(Component c, string method, params object[] args) =>
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
