// Stand-in for the Unity engine (UnityEngine): GameObject, Component and Behaviour, with the
// activation rules the engine follows (OnEnable / OnDisable as objects and components switch).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isPrefab;
        internal bool _dontDestroyOnLoad;
        private Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            Type transformType = typeof(Transform);
            foreach (Type t in components)
            {
                if (typeof(Transform).IsAssignableFrom(t))
                {
                    transformType = t;
                }
            }
            Init(name, transformType);
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        private GameObject(string p_name, Type p_transformType, bool p_internal)
        {
            Init(p_name, p_transformType);
        }

        // An object with the given kind of transform and no other component, not woken.
        internal static GameObject Create(string p_name, Type p_transformType)
        {
            return new GameObject(p_name, p_transformType, true);
        }

        private void Init(string p_name, Type p_transformType)
        {
            name = p_name;
            _transform = (Transform)Attach(p_transformType);
            Engine.s_objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => _transform;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent)
                {
                    if (!t.gameObject._activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Part of a prefab (an asset): never woken, updated or found.
        internal bool IsAsset
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent)
                {
                    if (t.gameObject._isPrefab)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal bool IsLive => !_destroyed && !IsAsset;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive != activeInHierarchy && IsLive)
            {
                if (value)
                {
                    Engine.ActivateTree(this);
                }
                else
                {
                    Engine.DeactivateTree(this);
                }
            }
        }

        internal Component Attach(Type p_type)
        {
            Component c = (Component)Activator.CreateInstance(p_type, true);
            c._gameObject = this;
            _components.Add(c);
            Engine.Register(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return componentType.IsInstanceOfType(_transform) ? _transform : ReplaceTransform(componentType);
            }
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new Type[] { r.m_Type0, r.m_Type1 })
                {
                    // Required types that derive from Transform are skipped, so a component marked
                    // RequireComponent(typeof(RectTransform)) keeps a plain Transform in this
                    // stub, while Unity turns the Transform into a RectTransform when such a
                    // component is added.
                    if (t != null && !typeof(Transform).IsAssignableFrom(t) && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            Component c = Attach(componentType);
            Engine.Activate(this);
            return c;
        }

        // Adding a RectTransform turns the Transform into one, keeping its place and values.
        private Transform ReplaceTransform(Type p_type)
        {
            Transform old = _transform;
            Transform n = (Transform)Activator.CreateInstance(p_type, true);
            n._gameObject = this;
            n._awoken = old._awoken;
            n.CopyLocal(old);
            n._parent = old._parent;
            if (old._parent != null)
            {
                old._parent._children[old._parent._children.IndexOf(old)] = n;
            }
            foreach (Transform child in old._children)
            {
                child._parent = n;
                n._children.Add(child);
            }
            old._children.Clear();
            old._destroyed = true;
            _components[_components.IndexOf(old)] = n;
            _transform = n;
            Engine.Register(n);
            Engine.s_dirty = true;
            return n;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => _components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed);

        // Depth first, this object first; objects inactive in the hierarchy are skipped unless asked.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in _transform._children)
            {
                found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public string tag
        {
            get => _gameObject.tag;
            set => _gameObject.tag = value;
        }

        public override string name
        {
            get { return _gameObject != null ? _gameObject.name : base.name; }
            set
            {
                if (_gameObject != null)
                {
                    _gameObject.name = value;
                }
            }
        }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool _enabledSent;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    Engine.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && !_destroyed && _gameObject.activeInHierarchy;
    }
}
