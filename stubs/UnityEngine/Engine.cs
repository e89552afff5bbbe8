// Stand-in for the Unity engine's player loop (not Unity's code). It is driven by the host and the
// tests: Engine.Tick runs frames in the order Unity documents for its event functions. Engine.Reset
// puts everything back for the next test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- state
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Component> awake = new HashSet<Component>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Action> endOfFrame = new List<Action>();
        static readonly List<Action> inUpdate = new List<Action>();
        internal static Scene DontDestroyScene;
        internal static Scene buildingScene;
        internal static bool CreatingAsset;
        static int deferDepth;
        static readonly List<GameObject> deferred = new List<GameObject>();
        public static Action<string> Log = Console.WriteLine;

        internal static Scene SceneForNewObjects { get { return buildingScene ?? SceneManager.active; } }

        /// <summary>Clears all objects, scenes, time, input, prefs and recordings.</summary>
        public static void Reset()
        {
            // as when the player stops, the last run's objects are disabled and destroyed (OnDisable, OnDestroy),
            // so the handlers they added to static events go with them
            foreach (var go in Roots()) DestroyNow(go);
            // what the last run made is gone (fake null) for statics that still hold it
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); awake.Clear(); started.Clear(); destroyQueue.Clear(); coroutines.Clear();
            invokes.Clear(); endOfFrame.Clear(); inUpdate.Clear(); deferred.Clear(); deferDepth = 0; CreatingAsset = false; buildingScene = null;
            SceneManager.ResetScenes();
            DontDestroyScene = new Scene("DontDestroyOnLoad", -1);
            Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); Resources.Reset(); Physics.Reset();
            Recorder.Reset();
            methodCache.Clear();
        }

        // ---- frames
        public static void Tick(int frames = 1) { for (int i = 0; i < frames; i++) Frame(); }
        public static void Wait(float seconds) { Tick(Math.Max((int)Math.Ceiling(seconds / Time.Step - 1e-4), 1)); }

        static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            Recorder.BeginFrame();
            foreach (var b in Live<MonoBehaviour>()) if (!started.Contains(b) && b.isActiveAndEnabled) { started.Add(b); Start(b); }
            // One FixedUpdate runs per frame here, where Unity runs FixedUpdate zero or more times
            // per frame according to its fixed timestep.
            foreach (var b in Live<MonoBehaviour>()) if (b.isActiveAndEnabled && started.Contains(b)) Message(b, "FixedUpdate");
            Physics.Step();
            RunCoroutines(true);
            // what the event system hands on (a click, a wired call) runs in the Update step, after the frame's Starts
            foreach (var a in inUpdate.ToList()) { inUpdate.Remove(a); a(); }
            foreach (var b in Live<MonoBehaviour>()) if (b.isActiveAndEnabled && started.Contains(b)) Message(b, "Update");
            AI.NavMeshAgent.StepAll();
            RunCoroutines(false);
            RunInvokes();
            foreach (var b in Live<MonoBehaviour>()) if (b.isActiveAndEnabled && started.Contains(b)) Message(b, "LateUpdate");
            // OnRenderImage gets two new, empty RenderTextures in this stub, where Unity passes
            // the camera's rendered image as source and the render target as destination.
            foreach (var cam in Live<Camera>()) if (cam.isActiveAndEnabled)
                foreach (var b in cam.gameObject.components.OfType<MonoBehaviour>().ToList()) if (b.isActiveAndEnabled && started.Contains(b)) Message(b, "OnRenderImage", new RenderTexture(), new RenderTexture());
            // each script's OnGUI starts from the default GUI colour and skin
            foreach (var b in Live<MonoBehaviour>()) if (b.isActiveAndEnabled && started.Contains(b) && FindMethod(b.GetType(), "OnGUI") != null) { GUI.color = new Color(1, 1, 1, 1); GUI.skin = GUI.defaultSkin; Message(b, "OnGUI"); }
            ProcessDestroys();
            foreach (var a in endOfFrame.ToList()) { endOfFrame.Remove(a); a(); }
            ProcessDestroys();
        }

        static void Start(MonoBehaviour b)
        {
            var m = FindMethod(b.GetType(), "Start");
            if (m == null) return;
            var r = Call(b, m);
            if (r is IEnumerator e) StartCoroutine(b, e);
        }

        internal static void AtEndOfFrame(Action a) { endOfFrame.Add(a); }
        /// <summary>Runs a in the next frame's Update step, as the event system runs a click (for the host and tests).</summary>
        public static void InNextUpdate(Action a) { inUpdate.Add(a); }

        // ---- objects
        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(o => !o.destroyed).ToList(); }
        internal static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var go in objects.ToList()) if (!go.destroyed && go.activeInHierarchy) foreach (var c in go.components.ToList()) if (c is T t && !c.destroyed) list.Add(t);
            return list;
        }
        internal static IEnumerable<Component> LiveComponents(Type type) { return Live<Component>().Where(type.IsInstanceOfType); }

        // ---- for the host and tests: what an inspector and hierarchy window show
        public static IEnumerable<GameObject> Roots() { return objects.Where(o => !o.destroyed && o.transform.parent == null).ToList(); }
        public static IReadOnlyList<Component> Components(GameObject go) { return go.components.Where(c => !c.destroyed).ToList(); }
        public static Scene SceneOf(GameObject go) { return go.scene; }
        public static Scene DontDestroyOnLoadScene { get { return DontDestroyScene; } }

        internal static void ObjectCreated(GameObject go)
        {
            objects.Add(go);
            if (deferDepth > 0) deferred.Add(go);
        }
        internal static bool Deferring(GameObject go) { return deferDepth > 0 && deferred.Contains(go.transform.root.gameObject); }
        internal static bool IsAwake(Component c) { return awake.Contains(c); }

        /// <summary>Runs build while holding back Awake/OnEnable, then wakes what it made, as a scene load does.</summary>
        public static void Build(Action build)
        {
            deferDepth++;
            try { build(); }
            finally { deferDepth--; }
            if (deferDepth == 0)
            {
                var made = deferred.ToList(); deferred.Clear();
                foreach (var go in made) if (!go.destroyed && go.transform.parent == null) WakeTree(go);
            }
        }

        /// <summary>Builds a prefab: an asset object that belongs to no scene and never runs.</summary>
        public static GameObject Asset(string name, Action<GameObject> build)
        {
            bool was = CreatingAsset; CreatingAsset = true;
            try { var go = new GameObject(name); build(go); return go; }
            finally { CreatingAsset = was; }
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) if (!c.destroyed && go.activeInHierarchy) Awaken(c);
            foreach (Transform child in go.transform.children.ToList()) WakeTree(child.gameObject);
        }

        internal static void Awaken(Component c)
        {
            if (c.destroyed || awake.Contains(c)) return;
            awake.Add(c);
            c.gameObject.awoken = true;
            if (c is MonoBehaviour)
            {
                Message(c, "Awake");
                if (!c.destroyed && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Message(c, "OnEnable");
            }
            else if (!(c is Behaviour b) || b.enabled) c.OnEngineEnable();
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var t in go.transform.SelfAndDescendants().ToList())
            {
                var g = t.gameObject;
                if (nowActive)
                {
                    if (!g.activeInHierarchy || Deferring(g)) continue;
                    foreach (var c in g.components.ToList())
                    {
                        if (c.destroyed) continue;
                        if (!awake.Contains(c)) Awaken(c);
                        else if (c is MonoBehaviour mb && mb.enabled) Message(c, "OnEnable");
                        else if (!(c is MonoBehaviour) && (!(c is Behaviour b) || b.enabled)) c.OnEngineEnable();
                    }
                }
                else
                {
                    if (!g.activeSelf && t != go.transform) continue;
                    foreach (var c in g.components.ToList())
                    {
                        if (c.destroyed || !awake.Contains(c)) continue;
                        if (c is MonoBehaviour mb) { if (mb.enabled) Message(c, "OnDisable"); StopCoroutines(mb); }
                        else c.OnEngineDisable();
                    }
                    Physics.Forget(g);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t <= 0 && obj.destroyQueued) return;
            if (t <= 0) obj.destroyQueued = true;
            destroyQueue.Add((obj, Time.time + t));
        }

        static void ProcessDestroys()
        {
            var due = destroyQueue.Where(d => d.at <= Time.time + 1e-5f).ToList();
            foreach (var d in due) destroyQueue.Remove(d);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var t in go.transform.SelfAndDescendants().Reverse().ToList())
                {
                    var g = t.gameObject;
                    bool active = g.activeInHierarchy;
                    // the Transform goes last: OnDisable and OnDestroy still see where the object is, as in Unity
                    foreach (var c in g.components.Skip(1).Append(g.transform).ToList()) DestroyComponent(c, active);
                    g.destroyed = true;
                    Physics.Forget(g);
                    objects.Remove(g);
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (active && mb.enabled && awake.Contains(c)) Message(c, "OnDisable");
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == mb);
                if (awake.Contains(c)) Message(c, "OnDestroy");
            }
            else if (active) c.OnEngineDisable();
            c.destroyed = true;
            awake.Remove(c); started.Remove(c as MonoBehaviour);
        }

        // ---- cloning (Instantiate)
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original is Component comp)
            {
                var goClone = (GameObject)Clone(comp.gameObject, parent, position, rotation);
                return goClone.GetComponent(comp.GetType());
            }
            if (!(original is GameObject src)) { var o = (Object)Activator.CreateInstance(original.GetType(), true); CopyFields(original, o, null); o.name = original.name; return o; }

            var map = new Dictionary<Object, Object>();
            GameObject root = null;
            deferDepth++;
            try
            {
                root = CloneTree(src, map);
                root.name = src.name + "(Clone)";
                foreach (var pair in map) if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                foreach (var pair in map) if (pair.Key is Transform tk) CopyTransform(tk, (Transform)pair.Value);
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
            }
            finally { deferDepth--; }
            if (deferDepth == 0) { deferred.Remove(root); foreach (var t in root.transform.SelfAndDescendants()) deferred.Remove(t.gameObject); WakeTree(root); }
            return root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.m_Active = src.m_Active;
            map[src] = go;
            // the Transform (a RectTransform on UI objects) is replaced by one of the source's kind
            if (src.transform.GetType() != typeof(Transform))
            {
                var rt = (Transform)Activator.CreateInstance(src.transform.GetType(), true);
                rt.m_GameObject = go; go.components[0] = rt;
            }
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.m_Parent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyTransform(Transform from, Transform to)
        {
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            // Only local position, rotation, scale and, for a RectTransform, sizeDelta carry over
            // to the clone here; Unity's Instantiate copies every transform property, such as a
            // RectTransform's anchors and pivot.
            if (from is RectTransform rf && to is RectTransform rt) rt.sizeDelta = rf.sizeDelta;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == typeof(Engine).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null || map == null) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Events.UnityEvent ev)
            {
                var copy = (Events.UnityEvent)Activator.CreateInstance(v.GetType());
                copy.persistent = ev.persistent.Select(p => ((Object)Remap(p.target, map), p.method, p.arg)).ToList();
                return copy;
            }
            if (v is Array arr && (typeof(Object).IsAssignableFrom(arr.GetType().GetElementType())))
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other field values, such as a List<int>, an int[] or an instance of a serializable
            // class, end up as the same instance in original and clone here, where Unity's
            // Instantiate gives the clone its own copy.
            return v;
        }

        // ---- Find
        internal static GameObject Find(string path)
        {
            var parts = path.TrimStart('/').Split('/');
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform; bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == parts[i]; }
                if (ok && (!path.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }

        // ---- messages
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var cached)) return cached;
            MethodInfo found = null;
            for (var t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
            return methodCache[(type, name)] = found;
        }

        internal static void Message(Component c, string name, params object[] args)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return;
            var r = Call(c, m, m.GetParameters().Length == 0 ? null : args);
            if (r is IEnumerator e && c is MonoBehaviour mb && name != "Start") StartCoroutine(mb, e);
        }

        internal static object Call(object target, MethodInfo m, object[] args = null)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { ReportException(ex.InnerException); return null; }
        }

        public static void ReportException(Exception ex)
        {
            Log("Exception: " + ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
            Recorder.exceptions.Add(ex);
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); co.done = true; return co; }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner).ToList()) { co.done = true; coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception ex) { ReportException(ex); more = false; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            object y = co.routine.Current;
            co.wait = y;
            co.waitStart = Time.time;
            co.frame = Time.frameCount;
            if (y is IEnumerator nested) co.wait = StartCoroutine(co.owner, nested);
        }

        static bool Ready(Coroutine co, bool fixedPhase)
        {
            object y = co.wait;
            if (y is WaitForFixedUpdate) return fixedPhase;
            if (fixedPhase) return false;
            if (co.frame == Time.frameCount) return false;
            switch (y)
            {
                case WaitForSeconds w: return Time.time >= co.waitStart + w.seconds - 1e-5f;
                case WaitUntil u: return u.predicate();
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                // A yielded WWW always resumes on the next frame in this stub, once Finish has
                // been called; Unity resumes it only when the download is done.
                case WWW www: www.Finish(); return true;
                default: return true;
            }
        }

        static void RunCoroutines(bool fixedPhase)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed || !coroutines.Contains(co)) continue;
                if (Ready(co, fixedPhase)) Advance(co);
            }
        }

        // ---- Invoke
        internal static void AddInvoke(MonoBehaviour owner, string method, float time) { invokes.Add((owner, method, Time.time + time)); }
        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.at <= Time.time + 1e-5f).ToList())
            {
                invokes.Remove(i);
                if (i.owner.destroyed || !i.owner.gameObject.activeInHierarchy) continue;
                var m = FindMethod(i.owner.GetType(), i.method);
                if (m != null) Call(i.owner, m);
            }
        }

        /// <summary>Sends an application event (OnApplicationPause, OnApplicationFocus, OnApplicationQuit) to every live behaviour.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (var b in Live<MonoBehaviour>()) if (b.isActiveAndEnabled) Message(b, message, args);
            // as the player does when the application quits, the player prefs are written
            if (message == "OnApplicationQuit") PlayerPrefs.Save();
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float waitStart;
        internal int frame;
        internal bool done;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForFixedUpdate : YieldInstruction { }
    /// <summary>
    /// WaitUntil here is a plain class that Ready checks directly; in Unity it derives from
    /// CustomYieldInstruction.
    /// </summary>
    public class WaitUntil { internal Func<bool> predicate; public WaitUntil(Func<bool> predicate) { this.predicate = predicate; } }
    /// <summary>
    /// AsyncOperation here has only isDone; Unity's also has progress, priority,
    /// allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }
}
