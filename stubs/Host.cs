// Stand-in for Unity's player loop (not the real engine): the host controls (Host.Reset/Step/Prefab/
// tilt/Touch) and the engine state behind them: messages found by reflection, activation, coroutines,
// Instantiate, end-of-frame Destroy, circle trigger pass and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static float tilt;
        public static int exceptions; // thrown by the game's code and logged, as Unity logs them
        public static void Reset() { Engine.Reset(); exceptions = 0; }
        public static void Step(float deltaTime) => Engine.Step(deltaTime);
        public static GameObject Prefab(string name) => new GameObject(name, true);
        public static void Touch(Vector2 screenPosition) => Engine.touches.Add(new Touch(screenPosition, TouchPhase.Began));
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Touch> touches = new List<Touch>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static HashSet<long> pairs = new HashSet<long>(), pairsNow = new HashSet<long>();
        static readonly List<Collider2D> enters = new List<Collider2D>();
        static bool inStep, loading, purge;
        static string pendingLoad;
        internal static double clock;

        // ---- frame loop ----
        internal static void Step(float dt)
        {
            inStep = true;
            try
            {
                Time.frameCount++;
                Time.deltaTime = dt;
                clock += dt;
                RunStarts();
                RunMessages(false);
                RunCoroutines();
                RunMessages(true);
                // Trigger messages come after LateUpdate here, unlike Unity, which runs its
                // physics callbacks in the fixed step before Update. This stub has no FixedUpdate
                // at all.
                RunTriggers();
                ProcessDestroys();
                if (pendingLoad != null)
                {
                    var name = pendingLoad;
                    pendingLoad = null;
                    Load(name);
                    ProcessDestroys();
                }
            }
            finally
            {
                inStep = false;
                touches.Clear();
            }
        }

        internal static void Reset()
        {
            inStep = true; // a LoadScene from an OnDestroy waits, and is then forgotten
            try
            {
                DestroyScene();
            }
            finally
            {
                foreach (var go in scene) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
                scene.Clear(); behaviours.Clear(); colliders.Clear(); cameras.Clear();
                inStep = loading = false;
                pendingLoad = null;
                toDestroy.Clear();
                startQueue.Clear();
                routines.Clear();
                pairs.Clear();
                touches.Clear();
                Host.tilt = 0;
                clock = 0;
                Time.deltaTime = 0;
                Time.frameCount = 0;
            }
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (var mb in batch)
                {
                    mb.startQueued = false;
                    if (mb.started || mb.destroyed || !mb.live || !mb.go.activeInHierarchy) continue;
                    mb.started = true;
                    if (mb.start != null) Call(mb.start, mb, "Start");
                }
            }
        }

        static void RunMessages(bool late)
        {
            foreach (var mb in behaviours.ToArray())
            {
                var action = late ? mb.lateUpdate : mb.update;
                if (action != null && mb.started && mb.live && !mb.destroyed)
                    Call(action, mb, late ? "LateUpdate" : "Update");
            }
        }

        // ---- messages ----
        static readonly Dictionary<Type, MethodInfo[]> messageCache = new Dictionary<Type, MethodInfo[]>();
        /// <summary>
        /// Only these eight messages are ever sent in this stub. FixedUpdate, OnTriggerStay2D,
        /// OnTriggerExit2D and the collision messages, which Unity sends, never run.
        /// </summary>
        static readonly string[] messageNames = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy", "OnTriggerEnter2D" };

        static MethodInfo[] Messages(Type type)
        {
            if (messageCache.TryGetValue(type, out var found)) return found;
            found = new MethodInfo[messageNames.Length];
            for (int k = 0; k < messageNames.Length; k++)
                for (var t = type; found[k] == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.Name == messageNames[k] && !m.IsAbstract && (k != 7 && m.GetParameters().Length == 0
                            || k == 7 && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(Collider2D))))
                        { found[k] = m; break; }
            return messageCache[type] = found;
        }

        static Action Bind(MonoBehaviour mb, MethodInfo m)
        {
            if (m == null) return null;
            return (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
        }

        static void BindMessages(MonoBehaviour mb)
        {
            var ms = Messages(mb.GetType());
            mb.awake = Bind(mb, ms[0]); mb.onEnable = Bind(mb, ms[1]); mb.start = Bind(mb, ms[2]);
            mb.update = Bind(mb, ms[3]); mb.lateUpdate = Bind(mb, ms[4]);
            mb.onDisable = Bind(mb, ms[5]); mb.onDestroy = Bind(mb, ms[6]);
            var t = ms[7];
            if (t == null) mb.trigger = null;
            else mb.trigger = (Action<Collider2D>)Delegate.CreateDelegate(typeof(Action<Collider2D>), mb, t);
        }

        internal static void Call(Action action, Object ctx, string what)
        {
            try { action(); }
            catch (Exception e) { LogException(e, ctx, what); }
        }

        internal static void LogException(Exception e, Object ctx, string what)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Host.exceptions++;
            Console.Error.WriteLine($"Exception in {ctx?.GetType().Name} '{ctx?.name}' {what}: {e}");
        }

        // ---- components and activation ----
        internal static void Attach(GameObject go, Component c, bool refresh)
        {
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb) BindMessages(mb);
            if (go.isAsset) return;
            Register(c);
            if (refresh && c is MonoBehaviour b) RefreshBehaviour(b);
        }

        static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Collider2D col) colliders.Add(col);
            else if (c is Camera cam) cameras.Add(cam);
        }

        internal static void Refresh(GameObject go)
        {
            RefreshObject(go);
            var kids = go.transform.children;
            if (kids.Count == 0) return;
            foreach (var t in kids.ToArray()) if (t.parentT == (object)go.transform) Refresh(t.go);
        }

        static void RefreshObject(GameObject go)
        {
            if (go.isAsset || go.destroyed) return;
            var comps = go.components;
            for (int i = 0; i < comps.Count; i++)
                if (comps[i] is MonoBehaviour mb) RefreshBehaviour(mb);
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            var go = mb.go;
            if (loading || mb.destroyed || go.isAsset || go.destroyed) return;
            if (go.activeInHierarchy)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    if (mb.awake != null) Call(mb.awake, mb, "Awake");
                    if (mb.destroyed || !go.activeInHierarchy) return;
                }
                if (!mb.live)
                {
                    mb.live = true;
                    if (!mb.started && !mb.startQueued) { mb.startQueued = true; startQueue.Add(mb); }
                    if (mb.onEnable != null) Call(mb.onEnable, mb, "OnEnable");
                }
            }
            else
            {
                if (mb.live)
                {
                    mb.live = false;
                    if (mb.onDisable != null) Call(mb.onDisable, mb, "OnDisable");
                }
                if (mb.routines.Count > 0) StopAll(mb);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var c = new Coroutine { owner = mb, routine = routine };
            mb.routines.Add(c);
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e, c.owner, "coroutine"); Finish(c); return; }
            if (c.done) return;
            if (!more) { Finish(c); return; }
            c.frame = Time.frameCount + 1;
            c.timed = false;
            // Any other yielded value resumes on the next frame here, including a nested
            // coroutine. Unity instead waits for a yielded coroutine to finish.
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.timed = true; c.dueTime = clock + w.seconds; break;
                // WaitForSecondsRealtime is timed on the same stepped clock as WaitForSeconds
                // here, unlike Unity, which counts it in real time regardless of timeScale.
                case WaitForSecondsRealtime w: c.timed = true; c.dueTime = clock + w.seconds; break;
            }
        }

        static void RunCoroutines()
        {
            var batch = routines.ToArray();
            foreach (var c in batch)
            {
                if (c.done || Time.frameCount < c.frame || c.timed && clock < c.dueTime - 1e-6) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { Finish(c); continue; }
                Advance(c);
            }
            routines.RemoveAll(c => c.done);
        }

        internal static void Finish(Coroutine c)
        {
            if (c.done) return;
            c.done = true;
            c.owner.routines.Remove(c);
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (var c in mb.routines.ToArray()) Finish(c);
        }

        // ---- triggers (sweep along x over the active circles, then exact test) ----
        static Collider2D[] active = new Collider2D[64];
        static float[] px = new float[64], py = new float[64], pr = new float[64], left = new float[64];
        static int[] order = new int[64];
        /// <summary>
        /// Every overlapping pair of circles fires here, with no isTrigger flag or Rigidbody2D
        /// needed as in Unity. Colliders of other shapes have radius 0, so they act as points. Only
        /// entry is reported.
        /// </summary>
        static void RunTriggers()
        {
            int n = 0;
            foreach (var c in colliders)
            {
                if (c.destroyed || !c.go.activeInHierarchy) continue;
                if (n == active.Length)
                {
                    Array.Resize(ref active, n * 2); Array.Resize(ref px, n * 2); Array.Resize(ref py, n * 2);
                    Array.Resize(ref pr, n * 2); Array.Resize(ref left, n * 2); Array.Resize(ref order, n * 2);
                }
                var p = c.transform.position;
                active[n] = c; px[n] = p.x; py[n] = p.y; pr[n] = c.WorldRadius();
                left[n] = p.x - pr[n]; order[n] = n; n++;
            }
            Array.Sort(left, order, 0, n);
            pairsNow.Clear();
            for (int ii = 0; ii < n; ii++)
            {
                int i = order[ii];
                float right = px[i] + pr[i];
                for (int jj = ii + 1; jj < n && left[jj] <= right; jj++)
                {
                    int j = order[jj];
                    float dx = px[i] - px[j], dy = py[i] - py[j], r = pr[i] + pr[j];
                    if (dx * dx + dy * dy > r * r || active[i].go == (object)active[j].go) continue;
                    int a = active[i].id, b = active[j].id;
                    long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
                    pairsNow.Add(key);
                    if (!pairs.Contains(key)) { enters.Add(active[i]); enters.Add(active[j]); }
                }
            }
            (pairs, pairsNow) = (pairsNow, pairs);
            Array.Clear(active, 0, n);
            for (int i = 0; i < enters.Count; i += 2)
            {
                SendTrigger(enters[i], enters[i + 1]);
                SendTrigger(enters[i + 1], enters[i]);
            }
            enters.Clear();
        }

        static void SendTrigger(Collider2D self, Collider2D other)
        {
            if (self.destroyed || other.destroyed || !self.go.activeInHierarchy) return;
            foreach (var c in self.go.components.ToArray())
                if (c is MonoBehaviour mb && mb.trigger != null && !mb.destroyed && mb.go == (object)self.go)
                    Call(() => mb.trigger(other), mb, "OnTriggerEnter2D");
        }

        // ---- Destroy ----
        internal static void Destroy(Object obj)
        {
            if (Object.Dead(obj) || obj.destroyPending) return;
            obj.destroyPending = true;
            toDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToArray();
                toDestroy.Clear();
                // Each queued object is taken as a GameObject in this stub. Unity's Destroy can
                // also remove a single component.
                foreach (GameObject go in batch) DestroyNow(go);
            }
            Purge();
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            go.transform.parentT?.children.Remove(go.transform);
            go.transform.parentT = null;
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.go);
            purge = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; if (mb.onDisable != null) Call(mb.onDisable, mb, "OnDisable"); }
                StopAll(mb);
                if (mb.awoken && mb.onDestroy != null) Call(mb.onDestroy, mb, "OnDestroy");
            }
            c.destroyed = true;
            purge = true;
        }

        static void Purge()
        {
            if (!purge) return;
            purge = false;
            scene.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            cameras.RemoveAll(o => o.destroyed);
        }

        static void DestroyScene()
        {
            foreach (var go in scene.ToArray())
                if (!go.destroyed && go.transform.parentT is null) DestroyNow(go);
            foreach (var go in scene.ToArray()) if (!go.destroyed) DestroyNow(go);
            toDestroy.Clear();
            Purge();
        }

        // ---- scene loads ----
        internal static void LoadScene(string name)
        {
            if (inStep || loading) pendingLoad = name;
            else Load(name);
        }

        static void Load(string name)
        {
            bool wasInStep = inStep;
            inStep = true; // a LoadScene during the load waits for the end of the next frame
            try
            {
                DestroyScene();
                startQueue.Clear();
                pairs.Clear();
                loading = true;
                // In this stub, Awake and OnEnable for the new scene's objects run only after
                // every sceneLoaded handler returns. Unity calls them before it raises
                // sceneLoaded.
                try { SceneManager.Raise(name); }
                finally { loading = false; }
                foreach (var go in scene.ToArray()) RefreshObject(go);
            }
            finally { inStep = wasInStep; }
        }

        // ---- Instantiate ----
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static T Instantiate<T>(T original, Vector3? position) where T : Object
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject can be cloned here. Unity's Instantiate also accepts a component
            // and clones its whole object.
            var root = original as GameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairsToCopy = new List<Component>();
            var copy = CopyTree(root, null, map, pairsToCopy);
            copy.name = root.name + "(Clone)";
            for (int i = 0; i < pairsToCopy.Count; i += 2) CopyFields(pairsToCopy[i], pairsToCopy[i + 1], map);
            copy.transform.position = position ?? root.transform.position;
            if (!loading) Refresh(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> comps)
        {
            var dst = new GameObject(src.name, false) { tag = src.tag, active = src.active };
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.local = src.transform.local;
            dst.transform.scale = src.transform.scale;
            if (parent is not null) { dst.transform.parentT = parent; parent.children.Add(dst.transform); }
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(dst, n, false);
                map[c] = n;
                comps.Add(c);
                comps.Add(n);
            }
            foreach (var child in src.transform.children) CopyTree(child.go, dst.transform, map, comps);
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            var type = src.GetType();
            if (!fieldCache.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                // Every instance field except delegates is copied, including private and
                // non-serialized ones. Unity copies only serialized fields and leaves the rest at
                // the values the new instance starts with.
                for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
                fieldCache[type] = fields = list.ToArray();
            }
            foreach (var f in fields) f.SetValue(dst, CopyValue(f.GetValue(src), map));
            dst.AfterCopy();
        }

        static object Remap(object v, Dictionary<Object, Object> map)
            => v is Object o && map.TryGetValue(o, out var m) ? m : v;

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return Remap(o, map);
                case Array a:
                    var na = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                    return na;
            }
            var type = v.GetType();
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Queue<>)))
            {
                var items = new List<object>();
                foreach (var e in (IEnumerable)v) items.Add(Remap(e, map));
                var arr = Array.CreateInstance(type.GetGenericArguments()[0], items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return Activator.CreateInstance(type, arr);
            }
            // Other reference values, such as plain class instances, end up shared by the original
            // and the clone here. Unity deep-copies serializable ones and otherwise leaves the
            // clone's own initial value.
            return v;
        }
    }
}
