// Stand-in for the Unity engine, not Unity's code: objects, components, behaviours and their
// coroutines, written from what the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>As in the engine, takes effect at the end of the frame: until then the object is
        /// found and gets its messages.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name here, while Unity's ToString adds the type in brackets after it.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is sent here, unlike Unity, which sends them at once on an
            // active object; the new behaviour gets no messages until a later SetActive or enabled
            // change refreshes its object.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A name is matched whole here, while Unity reads a name with a slash as a path through
        /// parents.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            // The object's own component is taken even when the object is inactive, unlike Unity,
            // which returns components from active objects only.
            T found = GetComponent<T>();
            foreach (var child in transform.children)
                if (found == null && child.gameObject.activeInHierarchy)
                    found = child.GetComponentInChildren<T>();
            return found;
        }
    }

    /// <summary>Positions without rotation or scale: a child sits at its parent's position plus its local one.</summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Transform parent { get; private set; }
        /// <summary>
        /// Always (1, 0, 0) here, since nothing rotates; in Unity it follows the rotation.
        /// </summary>
        public Vector3 right => Vector3.right;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 kept = position;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            if (worldPositionStays) position = kept;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Engine.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(new Coroutine(this, routine));

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }

        public void StopAllCoroutines() => Engine.coroutines.FindAll(c => c.owner == this).ForEach(c => c.stopped = true);
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal System.Func<bool> ready;
        internal bool stopped;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        /// <summary>Runs to the next yield; a yielded IEnumerator runs nested. False once it has ended.</summary>
        internal bool Resume()
        {
            while (routines.Count > 0 && !stopped && !owner.destroyed)
            {
                IEnumerator routine = routines.Peek();
                if (!routine.MoveNext())
                {
                    routines.Pop();
                    continue;
                }
                switch (routine.Current)
                {
                    case IEnumerator nested:
                        routines.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        double until = Engine.now + wait.seconds;
                        ready = () => Engine.now >= until - 1e-6;
                        return true;
                    case WaitUntil wait:
                        ready = wait.predicate;
                        return true;
                    default:
                        ready = () => true;
                        return true;
                }
            }
            return false;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitUntil
    {
        internal readonly System.Func<bool> predicate;
        public WaitUntil(System.Func<bool> predicate) => this.predicate = predicate;
    }
}
