// Stand-in for the Unity player loop: the life cycle (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy), coroutines, Invoke, trigger contacts, agents, OnAnimatorIK, Destroy, Instantiate's
// copy of serialized fields, and scene loading through the host's builders. Engine is also the
// host's one static entry: fill Scenes, load a scene, run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The host's scene builders by scene name.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Every error logged and every exception a script threw, in order.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>
        /// Every frame advances by this fixed step, so Time.deltaTime is always FrameTime times
        /// timeScale (1/30 s at scale 1, 1/60 s at 0.5); in Unity the step follows the real time
        /// each frame took.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>> invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly HashSet<long> contacts = new HashSet<long>();
        static List<GameObject> loadingObjects;
        static int suspend;
        static string pendingScene;
        static long phase;
        internal static double time;

        // ---------------- host entry ----------------

        /// <summary>Ends the running game: every object is destroyed, time and statics reset.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); contacts.Clear();
            pendingScene = null; loadingObjects = null; suspend = 0;
            time = 0; Time.timeScale = 1; Time.deltaTime = 0;
            Random.Reset();
            Errors.Clear();
            // A new process starts with no static event handlers.
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || asm.GetReferencedAssemblies().All(a => a.Name != typeof(Engine).Assembly.GetName().Name)) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters)
                            f.SetValue(null, null);
            }
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Step();
        }

        /// <summary>Runs frames for that many seconds of real time.</summary>
        public static void Run(float seconds) { RunFrames((int)Math.Round(seconds / FrameTime)); }

        /// <summary>Runs the Starts that are due, as a frame does before the player's input acts in it.</summary>
        public static void RunStarts()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.startCalled && b.awakeCalled && Callable(b))
                {
                    b.startCalled = true;
                    CallMessage(b, "Start", null);
                }
        }

        // ---------------- registry ----------------

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (loadingObjects != null) loadingObjects.Add(go);
        }
        internal static void Register(Component c) { components.Add(c); }

        internal static IEnumerable<GameObject> Objects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed) yield return go;
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            foreach (Component c in components.ToArray())
                if (!c.destroyed && c.gameObject.activeInHierarchy) yield return c;
        }

        // ---------------- life cycle ----------------

        internal static void Reconcile(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || suspend > 0 || loadingObjects != null || b.destroyed) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awakeCalled)
            {
                b.awakeCalled = true;
                CallMessage(b, "Awake", null);
                if (b.destroyed) return;
                active = b.gameObject.activeInHierarchy;
            }
            bool shouldEnable = active && b.enabled;
            if (shouldEnable && !b.enableCalled)
            {
                b.enableCalled = true;
                CallMessage(b, "OnEnable", null);
            }
            else if (!shouldEnable && b.enableCalled)
            {
                b.enableCalled = false;
                CallMessage(b, "OnDisable", null);
            }
        }

        static void ReconcileTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Reconcile(c);
            foreach (Transform child in go.transform.children.ToArray()) ReconcileTree(child.gameObject);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (wasActive && !go.activeInHierarchy)
                foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
                    StopCoroutines(b, c => true);
            ReconcileTree(go);
        }

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        static MethodInfo[] FindMethods(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) list.Add(m);
            found = list.ToArray();
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls the named method (no parameter, or one taking value); false if none.</summary>
        internal static bool CallMessage(object target, string name, object value)
        {
            MethodInfo[] methods = FindMethods(target.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo one = methods.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
            MethodInfo none = methods.FirstOrDefault(x => x.GetParameters().Length == 0);
            MethodInfo m = value == null ? none ?? one : one ?? none;
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value ?? DefaultOf(m.GetParameters()[0].ParameterType) };
            try
            {
                object result = m.Invoke(target, args);
                // A Start written as a coroutine runs as one.
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Exception(e.InnerException); }
            return true;
        }

        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        internal static void Exception(Exception e)
        {
            string text = "Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            Errors.Add(text);
            Console.WriteLine(text);
        }

        static bool Callable(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        // ---------------- frames ----------------

        static void Step()
        {
            LoadPending();
            Time.deltaTime = FrameTime * Time.timeScale;
            time += FrameTime * (double)Time.timeScale;

            RunStarts();
            Physics.Contacts(contacts);

            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && b.startCalled && Callable(b)) CallMessage(b, "Update", null);

            RunInvokes();
            phase++;
            ResumeCoroutines(false);

            foreach (Component c in components.ToArray())
                if (c is AI.NavMeshAgent agent && !agent.destroyed && agent.isActiveAndEnabled) agent.Move(Time.deltaTime);

            // OnAnimatorIK is sent every frame, with layer index 0, to each callable script on an
            // enabled Animator's object; Unity sends it only for layers whose IK Pass is turned
            // on, once per such layer with that layer's index.
            foreach (Component c in components.ToArray())
                if (c is Animator anim && !anim.destroyed && anim.isActiveAndEnabled)
                    foreach (Component s in anim.gameObject.components.ToArray())
                        if (s is MonoBehaviour sb && Callable(sb)) CallMessage(sb, "OnAnimatorIK", 0);

            phase++;
            ResumeCoroutines(true);
            RunDestroys();
            LoadPending();
        }

        // ---------------- invokes ----------------

        internal static void Invoke(MonoBehaviour owner, string name, float delay)
        {
            invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>(owner, new KeyValuePair<string, double>(name, time + delay)));
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            invokes.RemoveAll(i => i.Key == (object)owner && (name == null || i.Value.Key == name));
        }

        static void RunInvokes()
        {
            foreach (var call in invokes.ToArray())
            {
                if (call.Key.destroyed) { invokes.Remove(call); continue; }
                if (call.Value.Value > time + 1E-6 || !invokes.Contains(call)) continue;
                invokes.Remove(call);
                CallMessage(call.Key, call.Value.Key, null);
            }
        }

        // ---------------- coroutines ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, object value)
        {
            MethodInfo m = FindMethods(owner.GetType(), name).FirstOrDefault(x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType) && x.GetParameters().Length == (value == null ? 0 : 1));
            if (m == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
            return StartCoroutine(owner, (IEnumerator)m.Invoke(owner, value == null ? null : new[] { value }), name);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name = null)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, root = routine, name = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner && match(c))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Exception(e); more = false; c.stack.Clear(); }
                if (c.done) return;
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
                    c.waitFor = null;
                    c.yieldedAt = phase;
                    return;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is YieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitFor = current;
                c.yieldedAt = phase;
                if (current is WaitForSeconds wait) c.resumeAt = time + wait.seconds;
                return;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (c.yieldedAt >= phase || (c.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready;
                if (c.waitFor is WaitForSeconds) ready = time >= c.resumeAt - 1E-6;
                else if (c.waitFor is WaitUntil until)
                {
                    try { ready = until.predicate(); }
                    catch (Exception e) { Exception(e); c.done = true; coroutines.Remove(c); continue; }
                }
                else if (c.waitFor is Coroutine other) ready = other.done;
                else ready = true;
                if (ready && !c.done) Advance(c);
            }
        }

        // ---------------- destroy ----------------

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            destroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.Value > time + 1E-6) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component comp)
            {
                // Destroying a Transform here destroys its whole GameObject; Unity refuses and
                // logs an error that asks for Destroy on the GameObject instead.
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                StopCoroutines(b, x => true);
                CancelInvoke(b, null);
                if (b.enableCalled) { b.enableCalled = false; CallMessage(b, "OnDisable", null); }
                if (b.awakeCalled) CallMessage(b, "OnDestroy", null);
            }
            c.destroyed = true;
            components.Remove(c);
        }

        // ---------------- scenes ----------------

        internal static void RequestLoad(string scene) { pendingScene = scene; }

        static void LoadPending()
        {
            while (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.transform.parent == null && !go.persistent) DestroyNow(go);
                destroys.RemoveAll(d => d.Key.destroyed);
                Action builder;
                if (!Scenes.TryGetValue(scene, out builder))
                {
                    Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                    return;
                }
                SceneManagement.SceneManager.activeScene = scene;
                List<GameObject> made = new List<GameObject>();
                loadingObjects = made;
                try { builder(); }
                finally { loadingObjects = null; }
                foreach (GameObject go in made)
                    if (!go.destroyed)
                        foreach (Component c in go.components.ToArray()) Reconcile(c);
                RunDestroys();
            }
        }

        // ---------------- Instantiate ----------------

        internal static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate takes a GameObject or a component");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            suspend++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, pair.Value, map, 0);
                Transform t = copy.transform;
                if (parent != null)
                {
                    t.SetParent(parent, false);
                    if (placed) { t.position = position; t.rotation = rotation; }
                }
                else if (placed) { t.position = position; t.rotation = rotation; }
                else { t.position = source.transform.position; t.rotation = source.transform.rotation; }
            }
            finally { suspend--; }
            if (suspend == 0) ReconcileTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializable(f.FieldType);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            return t.IsSerializable && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            Type stop = from is Component ? typeof(Component) : typeof(object);
            for (Type t = from.GetType(); t != null && t != stop && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return typeof(Object).IsAssignableFrom(type) || depth >= 7 ? null : NewSerializable(type, depth);
            if (value is Object obj)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string || vt.IsValueType) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(vt.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), vt.GetElementType(), map, depth + 1), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(vt);
                Type element = vt.GetGenericArguments()[0];
                foreach (object item in list) copy.Add(CopyValue(item, element, map, depth + 1));
                return copy;
            }
            if (depth >= 7) return null;
            object result = Create(vt);
            CopyFields(value, result, map, depth + 1);
            return result;
        }

        static object NewSerializable(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            object o = Create(type);
            InitSerialized(o, depth + 1);
            return o;
        }

        /// <summary>Gives unset serialized fields what Unity's serializer gives them: an empty list
        /// or array, a new instance of a [Serializable] class; object references stay null.</summary>
        internal static void InitSerialized(object target, int depth = 0)
        {
            if (depth >= 7) return;
            Type stop = target is Component ? typeof(Component) : typeof(object);
            for (Type t = target.GetType(); t != null && t != stop && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f) && f.GetValue(target) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
                        f.SetValue(target, NewSerializable(f.FieldType, depth));
        }

        static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }
    }
}
