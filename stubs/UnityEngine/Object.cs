// Stand-in for the Unity engine (Unity does not run here and no registry serves it): objects,
// components and the transform hierarchy, with the engine's rules for null, activity and copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Holds just one type, whereas Unity's RequireComponent also has constructors taking two
        /// or three types.
        /// </summary>
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

#pragma warning disable CS0660, CS0661 // Equality stays by reference; only == and bool see destroyed objects as null.
    public class Object
    {
        internal bool bDestroyed;

        private static bool Alive(Object o) => (object)o != null && !o.bDestroyed;

        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        // The object and its children go at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued; a component passed here stays in place, whereas Unity's
            // Destroy removes that component from its object.
            if (obj is GameObject Go)
            {
                Engine.lDestroy.Add(Go);
            }
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();

        /// <summary>
        /// Copies the whole hierarchy into the running scene. Scripts get fresh instances with their
        /// public and [SerializeField] fields copied; references into the original's hierarchy point
        /// at the copy's counterparts.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> Map = new Dictionary<Object, Object>();
            GameObject Copy = CopyObject(original, null, Map);
            foreach (KeyValuePair<Object, Object> Pair in Map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type t = Pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    bool bScriptField = t.Assembly != typeof(Object).Assembly;
                    foreach (FieldInfo Field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Field.IsDefined(typeof(NonSerializedAttribute)) && (!bScriptField || Field.IsPublic || Field.IsDefined(typeof(SerializeField))))
                        {
                            Field.SetValue(Pair.Value, Remap(Field.GetValue(Pair.Key), Map));
                        }
                    }
                }
            }
            Copy.transform.position = position;
            Copy.transform.rotation = rotation;
            return Copy;
        }

        private static GameObject CopyObject(GameObject original, Transform parent, Dictionary<Object, Object> Map)
        {
            // The copy keeps the original's name, whereas Unity names an instantiated object with
            // "(Clone)" appended.
            GameObject Copy = new GameObject(original.name) { tag = original.tag };
            Copy.SetActive(original.activeSelf);
            Copy.transform.localPosition = original.transform.localPosition;
            Copy.transform.localRotation = original.transform.localRotation;
            Copy.transform.SetParent(parent);
            Map[original] = Copy;
            Map[original.transform] = Copy.transform;
            foreach (Component Part in original.lComponents.Skip(1))
            {
                Component New = (Component)Activator.CreateInstance(Part.GetType(), true);
                New.gameObject = Copy;
                Copy.lComponents.Add(New);
                Map[Part] = New;
            }
            foreach (Transform Child in original.transform.lChildren)
            {
                CopyObject(Child.gameObject, Copy.transform, Map);
            }
            return Copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> Map)
        {
            if (value is Object o && Map.TryGetValue(o, out Object Mapped))
            {
                return Mapped;
            }
            if (value is Array Values)
            {
                Array Copy = (Array)Values.Clone();
                for (int i = 0; i < Copy.Length; i++)
                {
                    Copy.SetValue(Remap(Values.GetValue(i), Map), i);
                }
                return Copy;
            }
            // A List field comes back unchanged, so the copy shares the original's list and its
            // entries still point into the original; Unity copies serialized lists and remaps
            // their references as it does for arrays.
            return value is IDictionary ? Activator.CreateInstance(value.GetType(), value) : value;
        }
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal readonly List<Component> lComponents = new List<Component>();
        internal bool bPrefab;
        private bool bActive = true;

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            lComponents.Add(transform);
            Engine.lObjects.Add(this);
        }

        public bool activeSelf => bActive;
        public bool activeInHierarchy => bActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Live: in the running scene (not a prefab, not destroyed) and active with all its parents.
        internal bool bLive
        {
            get
            {
                Transform Root = transform;
                while (Root.parent != null)
                {
                    Root = Root.parent;
                }
                return !bDestroyed && !Root.gameObject.bPrefab && activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            bActive = value;
            if (!value)
            {
                Engine.StopRoutines();
            }
        }

        public T GetComponent<T>() => lComponents.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => lComponents.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // The engine refuses a second Rigidbody on one object.
            if (type == typeof(Rigidbody) && GetComponent<Rigidbody>() != null)
            {
                return null;
            }
            foreach (RequireComponent Required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!lComponents.Any(c => Required.m_Type0.IsInstanceOfType(c)))
                {
                    AddComponent(Required.m_Type0);
                }
            }
            Component New = (Component)Activator.CreateInstance(type, true);
            New.gameObject = this;
            lComponents.Add(New);
            return New;
        }

        // The object's own and its live children's, as the engine gives them by default.
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return new T[0];
            }
            return lComponents.OfType<T>().Concat(transform.lChildren.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        /// <summary>
        /// A tag no object carries gives null here; Unity throws when the tag is not defined in its
        /// tag settings.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentsInChildren<T>().FirstOrDefault();
    }

    public class Behaviour : Component
    {
        public virtual bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool bStarted;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>
    /// Position and rotation are kept local to the parent; the world values are made from the
    /// parent's, so children move and turn with it.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> lChildren = new List<Transform>();
        private Transform Parent;

        // Keeps the world position and rotation, as the engine does.
        public Transform parent
        {
            get => Parent;
            set
            {
                Vector3 v3Pos = position;
                Quaternion Rot = rotation;
                SetParent(value);
                position = v3Pos;
                rotation = Rot;
            }
        }

        /// <summary>
        /// Keeps the local values, so the world position and rotation follow the new parent;
        /// Unity's SetParent(parent) keeps the world ones by default.
        /// </summary>
        public void SetParent(Transform value)
        {
            Parent?.lChildren.Remove(this);
            Parent = value;
            Parent?.lChildren.Add(this);
        }

        public Vector3 position
        {
            // No scale is modelled: Unity's world position also multiplies localPosition by the
            // parents' scale, and its TransformPoint applies the object's own.
            get => Parent == null ? localPosition : Parent.position + Parent.rotation * localPosition;
            set => localPosition = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * (value - Parent.position);
        }

        public Quaternion rotation
        {
            get => Parent == null ? localRotation : Parent.rotation * localRotation;
            set => localRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value;
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        // Moves along the object's own axes.
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion Turn = Quaternion.AngleAxis(angle, axis);
            position = point + Turn * (position - point);
            rotation = Turn * rotation;
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
    }
}
