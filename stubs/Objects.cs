// Stand-in for the Unity engine, not Unity: objects, components and behaviours as the game's
// scripts use them. Lifecycle methods are private and found by name, as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Clone(original, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }

        /// <summary>Takes effect at the end of the frame, or t scaled seconds later.</summary>
        public static void Destroy(GameObject obj, float t = 0f)
        {
            Engine.destroyAt.Add((obj, Engine.time + t));
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>Components of type T on active objects of the loaded scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        internal List<Component> components = new List<Component>();
        internal bool live, keep, destroyed;

        /// <summary>A new object is a root of the scene; it runs once the scene is built.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(new Transform());
            Engine.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool running => live && !destroyed && activeInHierarchy;

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (running && c is MonoBehaviour m)
                Engine.Enable(m);
            return c;
        }

        /// <summary>Awake and OnEnable, or OnDisable with the coroutines stopped, down the hierarchy.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf != value)
                Engine.Change(this, () => activeSelf = value);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToList())
                m.Call(methodName, value);
        }

        /// <summary>An active object by name, or by a path of names such as "A/B/C".</summary>
        public static GameObject Find(string name)
        {
            var path = name.Split('/');
            return Engine.Objects().FirstOrDefault(g => g.activeInHierarchy && Matches(g.transform, path, path.Length - 1));
        }

        static bool Matches(Transform t, string[] path, int i)
        {
            return t != null && t.name == path[i] && (i == 0 || Matches(t.parent, path, i - 1));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Engine.Tree(gameObject).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        internal Component CloneFor(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Runs to the first yield now; the rest runs in the frame loop.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(this, routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Call(methodName));
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.RemoveAll(r => r.routine == routine);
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
                Call(methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        /// <summary>Calls a method of any access by name; a missing one is skipped and an exception
        /// is logged, as Unity does.</summary>
        internal object Call(string methodName, params object[] args)
        {
            var key = (GetType(), methodName, args.Length);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            try
            {
                return method?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + " in " + GetType().Name + "." + methodName + ": " + e.InnerException.Message);
                return null;
            }
        }
    }

    /// <summary>Positions are world positions; moving a parent does not carry its children.</summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();

        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void SetParent(Transform newParent)
        {
            if (parent == null)
                Engine.roots.Remove(gameObject);
            else
                parent.children.Remove(this);
            parent = newParent;
            parent.children.Add(this);
        }

        /// <summary>Turns forward towards the target by the shortest arc.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 from = new Vector3(0, 0, 1), to = (worldPosition - position).normalized;
            Vector3 axis = Vector3.Cross(from, to);
            rotation = new Quaternion(axis.x, axis.y, axis.z, 1 + Vector3.Dot(from, to)).normalized;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
