// Stand-in for the Unity engine (UnityEngine): the base Object (destroyed objects compare equal to
// null), Instantiate's copy of a hierarchy with its serialized fields, ScriptableObject, TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Only None and DontSave are declared here, while Unity's HideFlags also has members such as
    /// HideInHierarchy, HideInInspector and NotEditable.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        DontSave = 52
    }

    public class Object
    {
        private static int s_nextId;
        internal int _id = ++s_nextId;
        internal bool _destroyed;
        private string _name = "";

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public HideFlags hideFlags { get; set; }

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => _id;

        internal static bool IsNull(Object p_object) => ReferenceEquals(p_object, null) || p_object._destroyed;

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object p_a, Object p_b) => IsNull(p_a) || IsNull(p_b) ? IsNull(p_a) && IsNull(p_b) : ReferenceEquals(p_a, p_b);
        public static bool operator !=(Object p_a, Object p_b) => !(p_a == p_b);
        public static implicit operator bool(Object p_object) => !IsNull(p_object);

        public static void Destroy(Object p_object) => Destroy(p_object, 0f);

        public static void Destroy(Object p_object, float p_delay)
        {
            if (!IsNull(p_object))
            {
                Engine.QueueDestroy(p_object, p_delay);
            }
        }

        public static void DestroyImmediate(Object p_object)
        {
            if (!IsNull(p_object))
            {
                Engine.DestroyNow(p_object, true);
            }
        }

        // Keeps the object's root through scene loads.
        public static void DontDestroyOnLoad(Object p_object)
        {
            GameObject go = p_object is Component ? ((Component)p_object).gameObject : p_object as GameObject;
            if (!IsNull(go))
            {
                Transform root = go.transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                root.gameObject._dontDestroyOnLoad = true;
            }
        }

        // Live, non-asset components on objects active in the hierarchy, in an array of that type.
        public static Object[] FindObjectsOfType(Type p_type)
        {
            // Only components are scanned, so asking for typeof(GameObject) gives an empty array
            // here, whereas Unity returns the active GameObjects.
            Object[] found = Engine.s_components.Where(c => !c._destroyed && p_type.IsInstanceOfType(c) && c._gameObject.activeInHierarchy && !c._gameObject.IsAsset).ToArray();
            Array result = Array.CreateInstance(p_type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }

        public static T Instantiate<T>(T p_original) where T : Object => (T)Clone(p_original, null, false, default(Vector3), default(Quaternion));
        public static T Instantiate<T>(T p_original, Transform p_parent) where T : Object => (T)Clone(p_original, p_parent, false, default(Vector3), default(Quaternion));
        public static T Instantiate<T>(T p_original, Vector3 p_position, Quaternion p_rotation) where T : Object => (T)Clone(p_original, null, true, p_position, p_rotation);
        public static T Instantiate<T>(T p_original, Vector3 p_position, Quaternion p_rotation, Transform p_parent) where T : Object => (T)Clone(p_original, p_parent, true, p_position, p_rotation);

        private static Object Clone(Object p_original, Transform p_parent, bool p_place, Vector3 p_position, Quaternion p_rotation)
        {
            if (IsNull(p_original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = p_original is Component ? ((Component)p_original).gameObject : p_original as GameObject;
            if (source == null)
            {
                // An asset such as a Material or ScriptableObject: a copy of its fields.
                Object copy = (Object)p_original.MemberwiseClone();
                copy._id = ++s_nextId;
                copy._destroyed = false;
                copy.name = p_original.name + "(Clone)";
                CopyFields(p_original, copy, new Dictionary<Object, Object>(), 0);
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> pairs = new List<Component>();
            GameObject root = CopyTree(source, map, pairs);
            for (int i = 0; i < pairs.Count; i += 2)
            {
                CopyFields(pairs[i], pairs[i + 1], map, 0);
            }
            root.name = source.name + "(Clone)";
            if (p_parent != null)
            {
                root.transform.Attach(p_parent);
            }
            if (p_place || (p_parent == null && source.transform.parent != null))
            {
                // With no place given, a copy of a child keeps the original's world place.
                root.transform.position = p_place ? p_position : source.transform.position;
                root.transform.rotation = p_place ? p_rotation : source.transform.rotation;
            }
            Engine.ActivateTree(root);
            return map[p_original];
        }

        private static GameObject CopyTree(GameObject p_source, Dictionary<Object, Object> p_map, List<Component> p_pairs)
        {
            GameObject copy = GameObject.Create(p_source.name, p_source.transform.GetType());
            copy.tag = p_source.tag;
            copy._activeSelf = p_source._activeSelf;
            copy.transform.CopyLocal(p_source.transform);
            p_map[p_source] = copy;
            p_map[p_source.transform] = copy.transform;
            foreach (Component c in p_source._components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = copy.Attach(c.GetType());
                if (c is Behaviour)
                {
                    ((Behaviour)n)._enabled = ((Behaviour)c)._enabled;
                }
                p_map[c] = n;
                p_pairs.Add(c);
                p_pairs.Add(n);
            }
            for (int i = 0; i < p_source.transform.childCount; i++)
            {
                GameObject child = CopyTree(p_source.transform.GetChild(i).gameObject, p_map, p_pairs);
                child.transform.Attach(copy.transform);
            }
            return copy;
        }

        // Engine types keep all their state; game types keep public and [SerializeField] fields.
        private static bool IsEngineType(Type p_type) => p_type.Assembly == typeof(Object).Assembly;

        internal static bool IsSerializedField(FieldInfo p_field)
        {
            if (p_field.IsLiteral || p_field.IsInitOnly || p_field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            return p_field.IsPublic || p_field.IsDefined(typeof(SerializeField), false);
        }

        private static void CopyFields(object p_source, object p_target, Dictionary<Object, Object> p_map, int p_depth)
        {
            for (Type t = p_source.GetType(); t != null && t != typeof(object) && t != typeof(Object)
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engine ? !f.IsLiteral : IsSerializedField(f))
                    {
                        f.SetValue(p_target, MapValue(f.GetValue(p_source), p_map, engine, p_depth));
                    }
                }
            }
        }

        private static object MapValue(object p_value, Dictionary<Object, Object> p_map, bool p_engine, int p_depth)
        {
            if (p_value == null)
            {
                return null;
            }
            Object asObject = p_value as Object;
            if (!ReferenceEquals(asObject, null))
            {
                Object mapped;
                return p_map.TryGetValue(asObject, out mapped) ? mapped : asObject;
            }
            // A game type's public delegate field is carried to the copy here, with its targets
            // remapped. Unity's Instantiate does not serialize delegates, so in Unity the copy
            // keeps whatever its own initializers set.
            if (p_value is Delegate)
            {
                // Listeners on components inside the copy call the copies.
                Delegate result = null;
                foreach (Delegate d in ((Delegate)p_value).GetInvocationList())
                {
                    Object target = d.Target as Object;
                    Object mapped;
                    bool inside = !ReferenceEquals(target, null) && p_map.TryGetValue(target, out mapped);
                    result = Delegate.Combine(result, inside ? Delegate.CreateDelegate(d.GetType(), p_map[target], d.Method) : d);
                }
                return result;
            }
            Type type = p_value.GetType();
            if (type.IsValueType || p_value is string || p_depth > 8)
            {
                return p_value;
            }
            if (p_value is Array)
            {
                Array source = (Array)p_value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(MapValue(source.GetValue(i), p_map, p_engine, p_depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)p_value)
                {
                    copy.Add(MapValue(item, p_map, p_engine, p_depth + 1));
                }
                return copy;
            }
            // For game types, a Dictionary or any System collection other than List<T> is passed
            // on as the same instance, so the original and the copy share it. The same holds
            // further down for a class without [Serializable]. Unity serializes neither, so in
            // Unity the copy keeps the value its own initializers give.
            if (type.Assembly == typeof(object).Assembly || (type.Namespace ?? "").StartsWith("System"))
            {
                // Other collections of engine types get a shallow copy of their own.
                if (p_engine && p_value is IEnumerable)
                {
                    foreach (ConstructorInfo ctor in type.GetConstructors())
                    {
                        ParameterInfo[] ps = ctor.GetParameters();
                        if (ps.Length == 1 && ps[0].ParameterType != typeof(object) && ps[0].ParameterType.IsAssignableFrom(type))
                        {
                            return ctor.Invoke(new object[] { p_value });
                        }
                    }
                }
                return p_value;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(type))
            {
                object copy = NewPlain(type);
                CopyFields(p_value, copy, p_map, p_depth + 1);
                return copy;
            }
            return p_value;
        }

        // A plain class instance: its parameterless constructor when it has one, else none is run.
        internal static object NewPlain(Type p_type)
        {
            ConstructorInfo ctor = p_type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(p_type);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Only the type's constructor runs here, whereas Unity's CreateInstance also sends Awake
        /// and OnEnable to the new instance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type p_type) => (ScriptableObject)Activator.CreateInstance(p_type, true);
    }

    public class TextAsset : Object
    {
        internal TextAsset(string p_name, string p_text)
        {
            name = p_name;
            text = p_text;
        }

        public string text { get; }
    }
}
