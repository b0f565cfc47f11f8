// Stand-in for the Unity engine, not Unity's code: objects, components and the frame loop
// (Engine is the host side that the example and the tests drive).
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

        /// <summary>
        /// This takes effect at once: the flag is set and the object leaves its list immediately.
        /// Unity delays destruction until after the current update loop and also destroys a
        /// GameObject's components and children.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            else if (obj is GameObject go)
            {
                Engine.objects.Remove(go);
            }
        }

        // As in Unity, a destroyed Object compares equal to null.
        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        /// <summary>
        /// Unity's GameObject constructor takes component types rather than a parent; here the
        /// parent is set immediately and the object joins the engine's list.
        /// </summary>
        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            transform.SetParent(parent);
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this);
            }
        }

        /// <summary>
        /// No message is sent here; Awake and OnEnable wait for Engine.Begin or a later activation,
        /// whereas Unity awakes a component added to an active object at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            if (!gameObject.activeInHierarchy)
            {
                return null;
            }
            return GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPosition;
        public Vector3 forward = Vector3.forward;

        /// <summary>
        /// World position is the parent's position plus the local offset, with none of the rotation
        /// or scale that Unity's Transform applies.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = world;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Only forward is set; Unity's LookAt turns the rotation, which this stub does not have.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            forward = (worldPosition - position).normalized;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Refresh();
                }
            }
        }

        internal virtual void Refresh()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private bool awoken;
        private bool running;
        internal bool started;

        internal bool live
        {
            get { return running && !destroyed; }
        }

        internal override void Refresh()
        {
            if (!Engine.built)
            {
                return;
            }
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (active && enabled && !running)
            {
                running = true;
                Send("OnEnable");
            }
            else if (!(active && enabled) && running)
            {
                running = false;
                if (!active)
                {
                    StopAllCoroutines();
                }
                Send("OnDisable");
            }
        }

        // Messages are found by name at any access level, as Unity does.
        internal void Send(string message)
        {
            for (System.Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(this, null);
                    return;
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.now + time, rate = repeatRate });
        }

        /// <summary>
        /// This returns nothing, unlike Unity's Coroutine handle. The first step runs at once, and
        /// Engine.Frame resumes the routine each frame unless it yields a WaitWhile that still
        /// waits. Any other yielded value lasts one frame, whereas Unity also waits out
        /// WaitForSeconds and nested coroutines.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
            }
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.Key == this);
        }
    }

    // Host side: the scene's objects and the frame loop.
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal static double now;
        internal static bool built;

        // Drops the scene: every object, pending invoke and coroutine.
        public static void Clear()
        {
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            built = false;
        }

        // The scene is built and wired: wakes what is live.
        public static void Begin()
        {
            built = true;
            foreach (GameObject go in objects.ToList())
            {
                Refresh(go, false);
            }
        }

        internal static void Refresh(GameObject go, bool children = true)
        {
            foreach (Behaviour behaviour in go.components.OfType<Behaviour>().ToList())
            {
                behaviour.Refresh();
            }
            if (children)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    Refresh(child.gameObject);
                }
            }
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.live && !b.started).ToList())
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.live && behaviour.started)
                {
                    behaviour.Send("Update");
                }
            }
            foreach (Invocation invocation in invokes.Where(i => i.due <= now).OrderBy(i => i.due).ToList())
            {
                if (invocation.rate > 0f)
                {
                    invocation.due += invocation.rate;
                }
                else
                {
                    invokes.Remove(invocation);
                }
                if (!invocation.target.destroyed)
                {
                    invocation.target.Send(invocation.method);
                }
            }
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> coroutine in coroutines.ToList())
            {
                if (!coroutines.Contains(coroutine) || coroutine.Value.Current is WaitWhile wait && wait.keepWaiting)
                {
                    continue;
                }
                if (!coroutine.Value.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
            Input.EndFrame();
            SceneManagement.SceneManager.EndFrame();
        }
    }
}
