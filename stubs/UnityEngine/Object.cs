// Stand-in for the Unity engine (not Unity's code): the object model. Object with its "fake null",
// GameObject, Component, Behaviour and MonoBehaviour, written from the project's calls and Unity's
// documented behaviour. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool destroyQueued;
        string m_Name = "";
        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public HideFlags hideFlags;

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // Destroy takes effect at the end of the frame (or after t seconds of scaled time).
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            Engine.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        /// <summary>
        /// The object's root is moved to the persistent scene even when a child is passed; Unity
        /// moves only a root object, or a component on one, and for anything else it logs a warning
        /// and does nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.MoveToScene(Engine.DontDestroyScene);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, position, rotation); }

        public static Object FindObjectOfType(Type type) { return Engine.LiveComponents(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.LiveComponents(typeof(T)).Cast<T>().ToArray(); }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Scene scene;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool awoken;
        internal bool m_Active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.CreatingAsset;
            if (!isAsset) scene = Engine.SceneForNewObjects;
            components.Add(new Transform());
            components[0].m_GameObject = this;
            if (!isAsset) Engine.ObjectCreated(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy { get { return m_Active && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public GameObject gameObject { get { return this; } }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        /// <summary>
        /// Components named by RequireComponent on the type are never added here; Unity's
        /// AddComponent adds them along with the component.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type.IsAbstract) return null;
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            // UI components live on a RectTransform, which takes the plain Transform's place.
            if (type.Namespace == "UnityEngine.UI" && !(transform is RectTransform)) ReplaceTransform(new RectTransform());
            components.Add(c);
            if (activeInHierarchy && !Engine.Deferring(this)) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

        public static GameObject Find(string name) { return Engine.Find(name); }
        /// <summary>
        /// A tag that is not defined in any project settings gives an empty array here; Unity
        /// throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        /// <summary>For the scene builders: gives the object a RectTransform, as a UI object has.</summary>
        public void ReplaceTransformForUi() { if (!(transform is RectTransform)) ReplaceTransform(new RectTransform()); }

        internal void ReplaceTransform(Transform t)
        {
            var old = transform;
            t.m_GameObject = this; t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
            t.m_Parent = old.m_Parent; t.children.AddRange(old.children);
            foreach (var c in old.children) c.m_Parent = t;
            if (old.m_Parent != null) old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = t;
            components[0] = t;
        }

        internal void MoveToScene(Scene s) { foreach (var t in transform.SelfAndDescendants()) t.gameObject.scene = s; }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public bool CompareTag(string t) { return m_GameObject.tag == t; }
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return (T)(object)Search(typeof(T), true).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return Search(typeof(T), true).Cast<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Search(typeof(T), true, includeInactive).Cast<T>().ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy || t == transform) { var c = t.gameObject.GetComponent(typeof(T)); if (c != null) return (T)(object)c; }
            return default(T);
        }

        // The object itself is always searched; children are searched while they are active
        // themselves, or all of them with includeInactive (as its documentation says).
        IEnumerable<Component> Search(Type type, bool self, bool includeInactive = false)
        {
            foreach (var c in m_GameObject.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (Transform child in transform.children.ToArray())
                if (includeInactive || child.gameObject.activeSelf)
                    foreach (var c in child.Search(type, true, includeInactive)) yield return c;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && Engine.IsAwake(this))
                {
                    if (this is MonoBehaviour) Engine.Message(this, value ? "OnEnable" : "OnDisable");
                    else if (value) OnEngineEnable(); else OnEngineDisable();
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
        }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// The minimum and maximum are discarded here; Unity's attribute keeps them as public fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    /// <summary>
    /// The line counts are discarded here; Unity's attribute keeps them as public fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public Type type; public RequireComponent(Type type) { this.type = type; } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
