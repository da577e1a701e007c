// Stand-in for the Unity engine: objects, components, transforms and coroutines, only as far as
// the game scripts in src/ use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? ReferenceEquals(this, o) : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the bare name here; Unity appends the type in parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        internal Object CloneShallow()
        {
            return (Object)MemberwiseClone();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = GameObject.CopyHierarchy(source);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (original is Component)
            {
                return copy.GetComponent(original.GetType());
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float delay)
        {
            if (!IsNull(obj))
            {
                Engine.ScheduleDestroy(obj, Time.time + delay);
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal bool inScene;
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            // Gives every new object a RectTransform here; Unity gives a plain Transform, which
            // has no rect.
            transform = new RectTransform();
            Attach(transform);
            inScene = true;
            Engine.objects.Add(this);
        }

        GameObject(bool copy)
        {
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only sets the flag here; Unity also runs OnEnable or OnDisable on the object's scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T GetComponent<T>() where T : class
        {
            return GetComponent(typeof(T)) as T;
        }

        /// <summary>
        /// Searches inactive children too here; Unity by default skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Live().FirstOrDefault(g => g.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(g => g.tag == tag).ToArray();
        }

        // Copies the object with its children and components; references into the copied
        // hierarchy are pointed at the copies.
        internal static GameObject CopyHierarchy(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(source, map);
            foreach (Object o in map.Values)
            {
                if (o is Component c)
                {
                    c.gameObject = (GameObject)map[c.gameObject];
                    c.AfterCopy(map);
                    for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (f.GetValue(c) is Object target && map.TryGetValue(target, out Object mapped) && f.Name != "gameObject")
                            {
                                f.SetValue(c, mapped);
                            }
                        }
                    }
                }
            }
            return copy;
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(true) { tag = source.tag, active = source.active, inScene = true };
            copy.name = source.name;
            map[source] = copy;
            Engine.objects.Add(copy);
            foreach (Component c in source.components.Where(c => !c.destroyed))
            {
                // MemberwiseClone copies every field as it is, so lists and arrays stay shared
                // with the original and unserialized private fields keep their current values;
                // Unity's Instantiate gives the clone its own copies of serialized collections and
                // leaves unserialized fields at their initial values.
                var cc = (Component)c.CloneShallow();
                map[c] = cc;
                copy.components.Add(cc);
                if (cc is Transform t)
                {
                    copy.transform = t;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyObjects(child.gameObject, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponents<T>() where T : class
        {
            return gameObject.components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        internal virtual void AfterCopy(Dictionary<Object, Object> map)
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float resumeTime;
        internal int resumeFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override void AfterCopy(Dictionary<Object, Object> map)
        {
            started = false;
            coroutines = new List<Coroutine>();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            coroutines.RemoveAll(c => c.routine == routine);
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        // Runs the routine to its next yield and notes when it resumes.
        internal void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            c.resumeFrame = Engine.frame + 1;
            c.resumeTime = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }
    }

    public class Transform : Component
    {
        Vector3 local;
        internal Vector3 scale = new Vector3(1, 1, 1);
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// rotation and localRotation share this one field here; in Unity, rotation is the world
        /// rotation, which combines the parents' rotations.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        internal override void AfterCopy(Dictionary<Object, Object> map)
        {
            parentTransform = parentTransform != null && map.TryGetValue(parentTransform, out Object p) ? (Transform)p : null;
            children = children.Select(c => (Transform)map[c]).ToList();
        }

        public Quaternion localRotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
        }

        public Vector3 position
        {
            // World position here uses only the parents' positions and scales; Unity also turns
            // the offset by the parents' rotations.
            get { return parentTransform == null ? local : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, local); }
            set { local = parentTransform == null ? value : Vector3.Unscale(value - parentTransform.position, parentTransform.lossyScale); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                // Keeps only the world position; Unity also adjusts the local rotation and scale
                // so that the world ones stay the same.
                position = world;
            }
        }

        public Vector3 right
        {
            // Always world X here; Unity turns this axis by the transform's rotation.
            get { return new Vector3(1, 0, 0); }
        }

        /// <summary>
        /// Empty here; Unity turns the transform to face the point.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
