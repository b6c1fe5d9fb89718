// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). Not Unity: a plain list of scene objects that the hall's scripts run on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static Object Instantiate(Object original)
        {
            // Given a component, only that component is copied, and it stays attached to the
            // original object. Unity copies the whole GameObject and returns the matching
            // component.
            Object copy = original.Clone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                // The removal happens at once, and the object still compares unequal to null
                // afterwards. Unity destroys at the end of the frame and makes destroyed objects
                // equal null.
                obj.Release();
            }
        }

        /// <summary>
        /// The live components of that kind on active objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.scene)
            {
                foreach (Component component in go.components)
                {
                    if (component is T && go.activeInHierarchy)
                    {
                        found.Add((T)component);
                    }
                }
            }
            return found.ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // There is one scene only, so nothing is ever unloaded.
        }

        protected virtual Object Clone()
        {
            return (Object)MemberwiseClone();
        }

        internal virtual void Release()
        {
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        private readonly List<Component> _components = new List<Component>();
        private bool _active = true;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            scene.Add(this);
        }

        /// <summary>
        /// An asset (prefab) is not in the scene: Find does not see it and it gets no frames.
        /// </summary>
        internal static GameObject Asset(string name)
        {
            GameObject go = new GameObject(name);
            scene.Remove(go);
            return go;
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get { return _active && scene.Contains(this) && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal List<Component> components
        {
            get { return _components; }
        }

        public void SetActive(bool value)
        {
            _active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            if (component is MonoBehaviour && activeInHierarchy)
            {
                EngineHost.Awake(component as MonoBehaviour);
            }
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeSelf)
            {
                return;
            }
            foreach (Component component in go._components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in scene)
            {
                // A name containing '/' is compared as a whole name, not followed as a path
                // through parents as Unity does.
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the named method on every script of this object, as Unity (and the native side's
        /// UnitySendMessage) does.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new object[] { value };
            List<Component> receivers = _components.FindAll(c => c is MonoBehaviour && EngineHost.Find((MonoBehaviour)c, methodName, args.Length) != null);
            if (receivers.Count == 0)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
            foreach (Component component in receivers)
            {
                EngineHost.Invoke((MonoBehaviour)component, methodName, args);
            }
        }

        protected override Object Clone()
        {
            GameObject copy = new GameObject(name);
            copy.layer = layer;
            copy.tag = tag;
            copy._active = _active;
            foreach (Component component in _components)
            {
                if (!(component is Transform))
                {
                    // Each script is a shallow member copy, so a field that points to another
                    // object of the original hierarchy still points there. Unity remaps such
                    // references into the copy.
                    copy.Attach(component.Copy());
                }
            }
            foreach (Transform child in transform)
            {
                GameObject childCopy = (GameObject)child.gameObject.Clone();
                childCopy.transform.parent = copy.transform;
            }
            return copy;
        }

        internal override void Release()
        {
            scene.Remove(this);
            transform.parent = null;
            foreach (Transform child in transform)
            {
                child.gameObject.Release();
            }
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

        public override string name
        {
            get { return gameObject == null ? base.name : gameObject.name; }
            set { if (gameObject == null) base.name = value; else gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal override void Release()
        {
            gameObject.components.Remove(this);
        }

        internal virtual Component Copy()
        {
            return (Component)Clone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = false;
            copy.started = false;
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartRoutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return EngineHost.StartRoutine(this, (IEnumerator)EngineHost.Invoke(this, methodName, new object[0]), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.StopRoutines(this, methodName);
        }
    }

    public class Coroutine
    {
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                {
                    _parent._children.Remove(this);
                }
                _parent = value;
                if (_parent != null)
                {
                    _parent._children.Add(this);
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }
    }
}
