// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal readonly int instanceId = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal string objectName = "";

        public string name
        {
            get => this is Component c ? c.gameObject.objectName : objectName;
            set { if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
        }

        /// <summary>Unity's rule: a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => instanceId;
        /// <summary>
        /// This stub gives only the name. Unity also appends the object's type in brackets after
        /// the name.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object o) => Engine.Destroy(o, 0);
        public static void Destroy(Object o, float t) => Engine.Destroy(o, t);
        public static void DestroyImmediate(Object o) => Engine.DestroyNow(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.SceneObjects<T>(false).ToArray();
        public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type t) => Engine.SceneObjects<Object>(false).Where(t.IsInstanceOfType).ToArray();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool selfActive = true;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool wasActive;
        [NonSerialized] string tagName = "Untagged";
        public bool isStatic;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            objectName = name;
            components.Add(new Transform { owner = this });
            Engine.Register(this);
        }
        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// This stub accepts any string as a tag and stores it. Unity throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get => tagName; set => tagName = value; }
        public bool CompareTag(string t) => tagName == t;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !selfActive) return false;
                Transform p = transform.parent;
                return p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Engine.RefreshActive(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t, true);
            c.owner = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t && !c.destroyed) return t; return default; }
        public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform c in g.transform.children.ToArray()) Collect(c.gameObject, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        /// <summary>Active scene objects only; a path with '/' is walked from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string path = name.TrimStart('/');
                int i = path.IndexOf('/');
                string root = path.Substring(0, i), rest = path.Substring(i + 1);
                foreach (GameObject r in Engine.Roots())
                {
                    if (r.objectName != root || !r.activeInHierarchy) continue;
                    Transform t = r.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.SceneGameObjects().FirstOrDefault(g => g.objectName == name);
        }
        /// <summary>
        /// A tag that no scene object carries gives null here, whether or not it is defined. Unity
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.SceneGameObjects().FirstOrDefault(g => g.tagName == tag);
        /// <summary>
        /// An undefined tag gives an empty array in this stub, while Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneGameObjects().Where(g => g.tagName == tag).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string t) => owner.CompareTag(t);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && owner != null && owner.activeInHierarchy && mb.awoken)
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => m_Enabled && owner != null && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, args));
        }
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
        public static void print(object message) => Engine.Log(message);
    }

    public class ScriptableObject : Object
    {
        protected ScriptableObject() { Resources.assets.Add(this); }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type t)
        {
            var s = (ScriptableObject)Activator.CreateInstance(t, true);
            s.objectName = "";
            return s;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal bool done;
        internal float resumeAt;
        internal Coroutine waitFor;
        internal int frame;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The header text is dropped in this stub. Unity's HeaderAttribute is a PropertyAttribute that
    /// keeps the text in a public header field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    /// <summary>
    /// The height is ignored here. Unity's SpaceAttribute keeps it in a public height field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    /// <summary>
    /// The line counts are ignored here. Unity's TextAreaAttribute keeps them in public minLines
    /// and maxLines fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName; public string menuName; public int order; }
}
