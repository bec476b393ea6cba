// Stand-in for the engine's player loop (UnityEngine). The host program drives it: it registers
// the scenes, loads the first one, sets the input and steps the frames. Scripts are called by
// message name through reflection, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the player loop that the host program drives. Registered scene builders create the
    /// objects, and LoadScene wakes them. Each Step advances time, then calls Start, FixedUpdate
    /// with physics, Update, invokes, coroutines, LateUpdate and the animators, and then swaps in
    /// any pending scene. Script callbacks are found by name through cached reflection. Cloning
    /// copies component fields and remaps references to the copies.
    /// </summary>
    public static class EngineHost
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<GameObject> objects = new List<GameObject>();
        static List<Component> components = new List<Component>();
        static List<Invocation> invokes = new List<Invocation>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static bool building;
        static string pendingScene;
        internal static AsyncOperation pendingOperation;
        internal static string activeScene = "";
        internal static double now;
        internal static double fixedNow;
        internal static double realtime;
        internal static int frame;
        internal static float deltaTime;

        /// <summary>Every line printed, kept for the tests.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static bool QuitRequested { get; internal set; }

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
            public bool cancelled;
        }

        public static void Print(string line)
        {
            Lines.Add(line);
            Console.WriteLine(line);
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Destroys the current scene's objects and builds the named one; its objects wake once it is built.</summary>
        public static void LoadScene(string name)
        {
            Forget();
            activeScene = name;
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed && c.gameObject.activeInHierarchy)
                {
                    Wake(c);
                }
            }
        }

        internal static void RequestLoad(string name) { pendingScene = name; }

        /// <summary>Destroys the scene's objects and drops them, their invokes, coroutines, contacts and pending loads.</summary>
        static void Forget()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentTransform is null)
                {
                    DestroyGameObject(go);
                }
            }
            objects = new List<GameObject>();
            components = new List<Component>();
            invokes = new List<Invocation>();
            coroutines = new List<Coroutine>();
            Physics.ClearContacts();
            pendingScene = null;
            pendingOperation = null;
        }

        /// <summary>Sets the engine back to its state at launch (for tests): no objects, time zero, empty prefs.</summary>
        public static void Reset()
        {
            activeScene = "";
            Forget();
            now = fixedNow = realtime = 0;
            frame = 0;
            deltaTime = 0;
            Time.timeScale = 1;
            Application.targetFrameRate = -1;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.systemLanguage = SystemLanguage.English;
            QuitRequested = false;
            Input.Clear();
            PlayerPrefs.Open(null);
            Analytics.Analytics.Events.Clear();
            Purchasing.UnityPurchasing.Clear();
            Advertisements.Advertisement.NoneReady = false;
            Lines.Clear();
        }

        /// <summary>Runs one frame: due fixed steps with physics, Update, invokes, coroutines, LateUpdate, animation.</summary>
        public static void Step()
        {
            // Each frame lasts exactly 1/targetFrameRate seconds, or 1/60 when that is unset,
            // instead of the measured frame time Unity uses; at a target of 30, realtime grows by
            // 0.0333 s and now grows by that times timeScale.
            float dt = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
            frame++;
            realtime += dt;
            deltaTime = dt * Time.timeScale;
            now += deltaTime;
            foreach (Behaviour b in Running<Behaviour>())
            {
                EnsureStarted(b);
            }
            while (fixedNow + Time.fixedDeltaTime <= now + 1e-7)
            {
                fixedNow += Time.fixedDeltaTime;
                deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            deltaTime = dt * Time.timeScale;
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            foreach (Animator animator in Running<Animator>())
            {
                animator.Tick();
            }
            Input.EndFrame();
            if (pendingOperation != null && pendingOperation.allowSceneActivation)
            {
                LoadScene(pendingOperation.scene);
            }
            else if (pendingScene != null)
            {
                LoadScene(pendingScene);
            }
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed)
                {
                    yield return go;
                }
            }
        }

        /// <summary>Components of that type that are alive and on active objects (and enabled, for behaviours).</summary>
        public static List<T> Running<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in components.ToArray())
            {
                T t = c as T;
                if (t != null && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled))
                {
                    found.Add(t);
                }
            }
            return found;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Running<MonoBehaviour>())
            {
                if (mb.awake && FindMethod(mb.GetType(), message) != null && mb.isActiveAndEnabled)
                {
                    EnsureStarted(mb);
                    if (mb.isActiveAndEnabled)
                    {
                        Send(mb, message);
                    }
                }
            }
        }

        static void EnsureStarted(Behaviour b)
        {
            if (b.awake && !b.started && b.isActiveAndEnabled)
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void AddComponent(Component c)
        {
            components.Add(c);
            ApplySerializedDefaults(c);
            if (!building && c.gameObject.activeInHierarchy)
            {
                Wake(c);
            }
        }

        static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.awake || b.destroyed)
            {
                return;
            }
            b.awake = true;
            Send(b, "Awake");
            if (b.enabled && b.isActiveAndEnabled)
            {
                EnabledChanged(b, true);
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            Send(b, enabled ? "OnEnable" : "OnDisable");
            b.EngineEnabled(enabled);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed)
                {
                    continue;
                }
                if (nowActive && !b.awake)
                {
                    Wake(b);
                }
                else if (b.awake && b.enabled)
                {
                    EnabledChanged(b, nowActive);
                }
                if (!nowActive)
                {
                    StopCoroutines(b, true, null, null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    ActiveChanged(child.gameObject, nowActive);
                }
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                ActiveChanged(go, false);
            }
            MarkDestroyed(go);
            Transform parent = go.transform.parentTransform;
            if (!(parent is null))
            {
                parent.children.Remove(go.transform);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour && ((Behaviour)c).awake)
                {
                    Send(c, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray())
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed || c is Transform)
            {
                return;
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.awake && b.isActiveAndEnabled)
            {
                EnabledChanged(b, false);
            }
            if (b != null && b.awake)
            {
                Send(c, "OnDestroy");
            }
            c.destroyed = true;
            c.owner.components.Remove(c);
        }

        // ---------------- messages ----------------

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethod);
                if (found != null)
                {
                    break;
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a script's method by name, as the engine's messages do; an exception is logged.</summary>
        internal static bool Send(Component target, string name, params object[] args)
        {
            if (!(target is MonoBehaviour))
            {
                return false;
            }
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return true;
        }

        /// <summary>Calls the method on every enabled script of the game object.</summary>
        internal static void SendMessage(GameObject go, string name, params object[] args)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb.isActiveAndEnabled)
                {
                    Send(mb, name, args);
                }
            }
        }

        internal static void LogException(Exception e)
        {
            Print("Exception: " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim());
        }

        // ---------------- invokes ----------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = now + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in invokes)
            {
                if (ReferenceEquals(i.owner, owner) && (method == null || i.method == method))
                {
                    i.cancelled = true;
                }
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => !i.cancelled && i.due <= now + 1e-7).OrderBy(i => i.due).ToList())
            {
                if (i.cancelled)
                {
                    continue;
                }
                if (i.owner.destroyed)
                {
                    i.cancelled = true;
                    continue;
                }
                if (i.repeat > 0)
                {
                    i.due += i.repeat;
                }
                else
                {
                    i.cancelled = true;
                }
                if (!Send(i.owner, i.method))
                {
                    Print("Error: Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                }
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---------------- coroutines ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("Error: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                LogException(e);
                return;
            }
            // Only WaitForSeconds waits for time. Any other yielded value, including a nested
            // coroutine or an AsyncOperation, resumes on the next frame, whereas Unity waits for
            // those to finish.
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = wait != null ? now + wait.seconds : -1;
            c.frameYielded = frame;
        }

        /// <summary>Stops the given coroutine, the one running that routine, or all of them.</summary>
        internal static void StopCoroutines(Behaviour owner, bool all, Coroutine coroutine, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner)
                    && (all || !(coroutine is null) && ReferenceEquals(c, coroutine) || routine != null && ReferenceEquals(c.routine, routine)))
                {
                    c.done = true;
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                bool ready = c.resumeAt >= 0 ? now >= c.resumeAt - 1e-7 : frame > c.frameYielded;
                if (ready)
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------------- serialization ----------------

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        /// <summary>As the engine's loader does: serialized arrays and lists are empty, serializable classes are made.</summary>
        static void ApplySerializedDefaults(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(EngineHost).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(c) != null)
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                    {
                        f.SetValue(c, "");
                    }
                    else if (ft.IsArray)
                    {
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)
                        || ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract)
                    {
                        f.SetValue(c, Activator.CreateInstance(ft));
                    }
                }
            }
        }

        // ---------------- instantiation ----------------

        internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            if (map == null)
            {
                map = new Dictionary<Object, Object>();
            }
            GameObject root = CloneTree(original, map);
            root.transform.localPosition = original.transform.position;
            root.transform.localRotation = original.transform.rotation;
            root.transform.localScale = original.transform.lossyScale;
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (root.activeInHierarchy)
            {
                foreach (Object copy in map.Values)
                {
                    if (copy is Component)
                    {
                        Wake((Component)copy);
                    }
                }
            }
            return root;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.owner = copy;
                copy.components.Add(made);
                components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
                childCopy.transform.localScale = child.localScale;
            }
            return copy;
        }

        static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(EngineHost).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !engineType && !IsSerialized(f))
                    {
                        continue;
                    }
                    f.SetValue(copy, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!(o is null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Gives the clone a new empty event, whereas Unity's Instantiate copies the event's
            // persistent listeners.
            if (value is Events.UnityEventBase)
            {
                return Activator.CreateInstance(value.GetType());
            }
            // Any other reference value, such as an instance of a serializable class, ends up
            // shared by the original and the clone, whereas Unity gives the clone its own copy of
            // such fields.
            return value;
        }
    }
}
