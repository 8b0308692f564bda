// Stand-in for the Unity engine: the player loop (lifecycle, frames, coroutines, Invoke, Destroy, scenes) and the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What only the host calls: reset, scene loading, frames, input, animator states, animation events.</summary>
    public static class Engine
    {
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Transform> roots = new List<Transform>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static readonly List<Animator> animators = new List<Animator>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int suspended;
        static string pendingScene;
        static float fixedAccumulator;
        internal static int frame;

        /// <summary>Where print() goes; null keeps it quiet.</summary>
        public static Action<string> Logger;
        /// <summary>Exceptions thrown by scripts: logged, and the loop goes on, as in Unity.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Forgets every object, time, input, prefs in memory and loaded resources; seeds Random.</summary>
        public static void Reset(int seed = 0)
        {
            foreach (GameObject g in all.ToArray()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            all.Clear(); roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
            colliders.Clear(); bodies.Clear(); animators.Clear(); touching.Clear(); sceneBuilders.Clear(); Errors.Clear();
            suspended = 0; pendingScene = null; fixedAccumulator = 0; frame = 0;
            Random.rng = new System.Random(seed);
            Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); Resources.Reset(); Screen.width = 1920; Screen.height = 1080;
        }

        /// <summary>Builds a scene as the editor would load it: every field is set before any Awake; then it wakes.</summary>
        public static void LoadScene(Action build)
        {
            suspended++;
            try { build(); } finally { suspended--; }
            foreach (Transform r in roots.ToArray()) if (!r.owner.isAsset) RefreshActive(r.owner);
        }

        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;
        public static bool HasScene(string name) => sceneBuilders.ContainsKey(name);

        /// <summary>The scene object at a '/'-separated path from a root, inactive ones included; null if there is none.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/', 2);
            foreach (GameObject r in Roots())
            {
                if (r.objectName != parts[0]) continue;
                Transform t = parts.Length == 1 ? r.transform : r.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>The scene's root objects.</summary>
        public static GameObject[] SceneRoots() => Roots().ToArray();

        /// <summary>A prefab: a template outside the scene, never woken, found by no Find. A variant starts as a copy of
        /// the prefab it is based on.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build = null, GameObject basedOn = null)
        {
            suspended++;
            try
            {
                var g = basedOn == null ? new GameObject(name) : (GameObject)Clone(basedOn, null, null, null);
                g.objectName = name;
                g.isAsset = true;
                build?.Invoke(g);
                return g;
            }
            finally { suspended--; }
        }

        public static void Frame(float dt = 1f / 30f)
        {
            // What the host destroyed between frames (a click, a test's call) belongs to the frame that ended.
            RunDestroys();
            frame++;
            Time.Advance(dt);
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    Each("FixedUpdate");
                    Physics2DStep();
                }
                finally { Time.inFixed = false; }
            }
            Each("Update");
            RunInvokes();
            RunCoroutines();
            foreach (Animator a in animators.ToArray()) if (!a.destroyed) a.Tick(Time.deltaTime);
            Each("LateUpdate");
            Input.EndFrame();
            RunDestroys();
            // The requested scene is swapped in at the very end of the frame, after the late
            // destroys. A scene requested during this frame therefore wakes before the next
            // frame's Start calls, close to Unity, where the load finishes by the following frame.
            if (pendingScene != null) SwitchScene();
        }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += dt) Frame(dt);
        }

        public static void SetAxis(string axis, float v) => Input.axes[axis] = v;
        public static void SetKey(KeyCode k, bool down) { if (down) { if (Input.held.Add(k)) Input.pressed.Add(k); } else Input.held.Remove(k); }
        public static void SetMouse(Vector3 p) => Input.mouse = p;
        public static void SetTouches(params Touch[] t) => Input.touches = t.ToList();
        public static void SetAnimatorState(Animator a, string state) => a.state = state;

        /// <summary>Calls a method by name on every script of g, as an animation clip's event would.</summary>
        public static void AnimationEvent(GameObject g, string method, object arg = null) => Send(g, method, arg == null ? new object[0] : new[] { arg });

        // ---- internals used by the object model ----

        internal static void Register(GameObject g) { all.Add(g); roots.Add(g.transform); }
        internal static void AddRoot(GameObject g) { if (!roots.Contains(g.transform)) roots.Add(g.transform); }
        internal static void RemoveRoot(GameObject g) => roots.Remove(g.transform);
        internal static List<Transform> RootTransforms() => roots;
        internal static IEnumerable<GameObject> Roots() => roots.Select(r => r.owner).Where(g => !g.isAsset && !g.destroyed).ToArray();
        /// <summary>Active scene objects, depth first, each root's tree in order; an inactive object's children are skipped.</summary>
        internal static IEnumerable<GameObject> SceneGameObjects()
        {
            var stack = new Stack<GameObject>(Roots().Reverse());
            while (stack.Count > 0)
            {
                GameObject g = stack.Pop();
                if (g.destroyed || !g.selfActive) continue;
                yield return g;
                for (int i = g.transform.children.Count - 1; i >= 0; i--) stack.Push(g.transform.children[i].owner);
            }
        }
        internal static IEnumerable<T> SceneObjects<T>(bool includeAssets) where T : Object
        {
            foreach (GameObject g in includeAssets ? all.ToArray() : SceneGameObjects())
            {
                if (g.destroyed) continue;
                if (g is T t) yield return t;
                foreach (Component c in g.components.ToArray()) if (c is T tc && !c.destroyed) yield return tc;
            }
            if (includeAssets) foreach (Object o in Resources.Loaded()) if (o is T t && !(o is GameObject)) yield return t;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is RectTransform rt && c.owner.components[0].GetType() == typeof(Transform)) ReplaceTransform(rt);
            if (c is Collider2D col) colliders.Add(col);
            if (c is Rigidbody2D rb) bodies.Add(rb);
            if (c is Animator an) animators.Add(an);
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (suspended == 0 && c.owner.activeInHierarchy) Wake(mb);
        }

        /// <summary>Awake the first time, then OnEnable if the script is enabled and its object active.</summary>
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed && mb.owner.activeInHierarchy) Call(mb, "OnEnable");
        }

        static void ReplaceTransform(RectTransform rt)
        {
            GameObject g = rt.owner;
            Transform old = g.transform;
            g.components.Remove(rt);
            g.components[0] = rt;
            rt.localPos = old.localPos; rt.localRot = old.localRot; rt.localScl = old.localScl;
            rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            else { int i = roots.IndexOf(old); if (i >= 0) roots[i] = rt; }
            foreach (Transform ch in old.children) { ch.parentT = rt; rt.children.Add(ch); }
        }

        /// <summary>Brings each object of the subtree in line with its activeInHierarchy: Awake/OnEnable or OnDisable.</summary>
        internal static void RefreshActive(GameObject g)
        {
            if (suspended > 0 || g.destroyed) return;
            bool now = g.activeInHierarchy;
            if (now != g.wasActive)
            {
                g.wasActive = now;
                foreach (Component c in g.components.ToArray())
                {
                    if (now && c is AudioSource source && source.playOnAwake && source.enabled) source.Play();
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (now) Wake(mb);
                    else if (mb.awoken)
                    {
                        if (mb.enabled) Call(mb, "OnDisable");
                        StopCoroutines(mb);
                    }
                }
            }
            foreach (Transform c in g.transform.children.ToArray()) RefreshActive(c.owner);
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(t, name)] = m;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != args.Length) return;
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                for (int i = 0; i < args.Length; i++)
                    if (args[i] is IConvertible && !ps[i].ParameterType.IsInstanceOfType(args[i]) && !ps[i].ParameterType.IsEnum)
                        args[i] = Convert.ChangeType(args[i], ps[i].ParameterType);
                object r = m.Invoke(mb, args);
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Fail(ex.InnerException); }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException) { Fail(ex); }
        }

        internal static void Fail(Exception ex)
        {
            Errors.Add(ex);
            // Script errors go to the standard error stream and to Errors, not through Logger.
            // Unity would show them in its console via its log.
            Console.Error.WriteLine("Script error: " + ex);
        }

        internal static void Log(object message) => Logger?.Invoke(message?.ToString() ?? "Null");

        /// <summary>Sends a method by name to every script of g, as a Button's On Click entry or a mouse event does; a
        /// pointer handler sent no argument gets the event at the pointer's position, as the event system hands it.</summary>
        public static void Send(GameObject g, string method, params object[] args)
        {
            foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
            {
                ParameterInfo[] p = FindMethod(mb.GetType(), method)?.GetParameters();
                bool pointer = args.Length == 0 && p?.Length == 1 && p[0].ParameterType == typeof(EventSystems.PointerEventData);
                Call(mb, method, pointer ? new object[] { new EventSystems.PointerEventData { position = Input.mousePosition } } : args);
            }
        }

        /// <summary>An animation event: the method with no argument, or with the event's parameter of the type it takes.</summary>
        internal static void SendEvent(GameObject g, AnimationEvent e)
        {
            foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
            {
                ParameterInfo[] p = FindMethod(mb.GetType(), e.functionName)?.GetParameters();
                if (p == null) continue;
                Type t = p.Length == 1 ? p[0].ParameterType : null;
                object arg = t == typeof(int) ? e.intParameter : t == typeof(float) ? e.floatParameter : t == typeof(string) ? e.stringParameter : t == typeof(AnimationEvent) ? e : null;
                Call(mb, e.functionName, p.Length == 0 ? new object[0] : new[] { arg });
            }
        }

        static void Each(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, name);
        }

        static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || mb.destroyed || !mb.awoken || !mb.isActiveAndEnabled) continue;
                    mb.started = true; again = true;
                    Call(mb, "Start");
                }
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e)
        {
            var co = new Coroutine { owner = mb, frame = frame };
            co.stack.Push(e);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb) { foreach (var c in coroutines) if (c.owner == (object)mb) c.done = true; }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.frame == frame) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (Time.time < co.resumeAt) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine co)
        {
            co.waitFor = null; co.resumeAt = 0; co.frame = frame;
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Fail(ex); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is Coroutine other) { if (other.done) continue; co.waitFor = other; return; }
                if (y is WaitForSeconds w) { co.resumeAt = Time.time + w.seconds; return; }
                // Any other yielded value, including null, resumes at the next frame's coroutine
                // pass. Unity resumes WaitForEndOfFrame after rendering and WaitForFixedUpdate
                // after the next physics step. A yielded enumerator, such as a custom yield
                // instruction, is run as a nested routine instead.
                return;
            }
            co.done = true;
        }

        internal static void Invoke(MonoBehaviour mb, string method, float delay) => invokes.Add((mb, method, Time.time + delay));

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (Time.time < i.at) continue;
                invokes.Remove(i);
                if (!i.mb.destroyed) Call(i.mb, i.method);
            }
        }

        // ---- Destroy and Instantiate ----

        internal static void Destroy(Object o, float t)
        {
            if (o is null || o.destroyed) return;
            doomed.Add((o, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in doomed.ToArray())
            {
                if (Time.time < d.at) continue;
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                bool active = g.activeInHierarchy;
                foreach (Transform c in g.transform.children.ToArray()) DestroyNow(c.owner);
                // The scripts go before the Transform, so OnDisable and OnDestroy still reach their object's parts.
                foreach (Component c in g.components.Skip(1).Append(g.transform).ToArray()) DestroyComponent(c, active);
                g.destroyed = true;
                Transform p = g.transform.parentT;
                if (p != null) p.children.Remove(g.transform); else roots.Remove(g.transform);
                all.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c, c.owner.activeInHierarchy);
                c.owner.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken)
                {
                    if (active && mb.enabled) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                StopCoroutines(mb);
                behaviours.Remove(mb);
            }
            if (c is Collider2D col) colliders.Remove(col);
            if (c is Rigidbody2D rb) bodies.Remove(rb);
            if (c is Animator an) animators.Remove(an);
            c.destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serializer.CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.objectName = original.objectName + "(Clone)";
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).owner;
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            suspended++;
            try
            {
                clone = CloneTree(src, map);
                foreach (var kv in map.ToArray())
                    if (kv.Key is Component && !(kv.Key is Transform)) Serializer.CopyFields(kv.Key, kv.Value, map);
                clone.objectName = src.objectName + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, false);
                if (pos.HasValue) clone.transform.position = pos.Value;
                if (rot.HasValue) clone.transform.rotation = rot.Value;
            }
            finally { suspended--; }
            RefreshActive(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.objectName) { selfActive = src.selfActive, tag = src.tag, isStatic = src.isStatic };
            map[src] = g;
            Transform st = src.transform;
            if (st is RectTransform srt) { var rt = g.AddComponent<RectTransform>(); rt.sizeDelta = srt.sizeDelta; }
            Transform t = g.transform;
            t.localPos = st.localPos; t.localRot = st.localRot; t.localScl = st.localScl;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = g.AddComponent(c.GetType());
            }
            foreach (Transform child in st.children)
            {
                if (child.owner.destroyed) continue;
                GameObject cc = CloneTree(child.owner, map);
                cc.transform.SetParent(t, false);
            }
            return g;
        }

        static void SwitchScene()
        {
            string name = pendingScene;
            pendingScene = null;
            // Every scene root is destroyed, with no exception for objects Unity would keep across
            // loads with DontDestroyOnLoad.
            foreach (GameObject r in Roots()) DestroyNow(r);
            // A name that was never registered leaves the scene empty, since the old roots are
            // already gone. Unity instead logs an error for a scene not in the build and keeps the
            // current scene.
            if (sceneBuilders.TryGetValue(name, out Action build)) LoadScene(build);
        }

        internal static void RequestScene(string name) => pendingScene = name;

        // ---- physics: triggers from overlapping colliders, velocity moves bodies ----

        static void Physics2DStep()
        {
            // Bodies here only coast under their velocity and drag. Unity's Rigidbody2D also falls
            // under Physics2D.gravity times its gravity scale, so objects that would drop in the
            // game stay put in this stub unless a script moves them.
            foreach (Rigidbody2D rb in bodies.Where(b => !b.destroyed && b.owner.activeInHierarchy))
            {
                rb.velocity *= 1f / (1f + Time.fixedDeltaTime * rb.drag);
                if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
            }

            var live = colliders.Where(c => !c.destroyed && c.enabled && c.owner.activeInHierarchy).ToArray();
            var boxes = live.ToDictionary(c => c, c => c.WorldBounds());
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in live)
            {
                Rigidbody2D ra = a.attachedRigidbody;
                if (ra == null) continue;
                foreach (Collider2D b in live)
                {
                    // Pairs where neither collider is a trigger are skipped. In Unity they would
                    // collide, push each other apart and get OnCollisionEnter2D, Stay and Exit.
                    // Here solid colliders pass through each other with no message.
                    if (a == b || b.attachedRigidbody == ra || !(a.isTrigger || b.isTrigger)) continue;
                    // Polygons are tested by the bounds of their points (see
                    // PolygonCollider2D.WorldBounds). A concave or rotated shape can report
                    // overlaps that Unity's exact shape test would not.
                    if (!boxes[a].Overlaps(boxes[b]) || !Collider2D.Overlap(a, b)) continue;
                    now.Add(a.instanceId < b.instanceId ? (a, b) : (b, a));
                }
            }
            foreach (var p in now) Contact(p, touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            // A pair whose collider was destroyed gets no OnTriggerExit2D here. Unity, with its
            // default Physics2D.callbacksOnDisable, still sends the exit when a collider in
            // contact is destroyed. A collider that is only disabled or deactivated drops out of
            // the overlap list, so its exit is still sent.
            foreach (var p in touching) if (!now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed) Contact(p, "OnTriggerExit2D");
            touching = now;
        }

        static void Contact((Collider2D a, Collider2D b) p, string message)
        {
            if (!p.a.destroyed) Send(p.a.owner, message, new object[] { p.b });
            if (!p.b.destroyed) Send(p.b.owner, message, new object[] { p.a });
        }
    }
}
