// Stand-in for the Unity engine: the player loop (messages, coroutines, Invoke, Destroy, scene
// loading) as Unity runs it, without physics or rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public string methodName;
            public IEnumerator root;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Coroutine handle;
            public object waitFor;
            public float resumeAt;
            public int yieldedFrame;
            public bool done;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<Exception> errors = new List<Exception>();
        internal static int deferring;
        internal static string pendingScene;
        internal static AsyncOperation pendingOperation;
        static float fixedTime;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static bool IsLive(GameObject go) { return deferring == 0 && !go.isAsset && !go.destroyed; }

        internal static void MarkAsset(GameObject go, bool isAsset)
        {
            go.isAsset = isAsset;
            if (isAsset) objects.Remove(go);
            else if (!objects.Contains(go)) objects.Add(go);
            foreach (Transform child in go.transform.children) MarkAsset(child.gameObject, isAsset);
        }

        // Awake and OnEnable, component by component, for every active object under go not yet awake.
        internal static void WakeTree(GameObject go)
        {
            if (!IsLive(go) || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake", null, false);
            if (mb.enabledSelf && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null, false);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!IsLive(go) || wasActive == go.activeInHierarchy) return;
            if (go.activeInHierarchy) Activate(go);
            else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
                {
                    if (!mb.awoken) Wake(mb);
                    else if (mb.enabledSelf) Call(mb, "OnEnable", null, false);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    if (mb.enabledSelf) Call(mb, "OnDisable", null, false);
                    StopRoutines(mb, r => true);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        // A message, as Unity sends it: any access, found up the class chain; an exception is logged, not thrown.
        internal static object Call(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, hasArg ? arg : null, hasArg);
            if (method == null) return null;
            try
            {
                object result = method.Invoke(mb, method.GetParameters().Length == 1 ? new[] { arg } : null);
                return result is IEnumerator routine && name == "Start" ? mb.StartCoroutine(routine) : result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static object Invoke(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, arg, hasArg);
            if (method == null) throw new MissingMethodException(mb.GetType().Name, name);
            return method.Invoke(mb, method.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        internal static MethodInfo FindMethod(Type type, string name, object arg, bool hasArg)
        {
            string key = type.FullName + ":" + name + ":" + (hasArg ? arg?.GetType().FullName ?? "null" : "-");
            if (methods.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { found = m; break; }
                    if (ps.Length == 0 && found == null) found = m;
                }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner, methodName = methodName, root = routine, handle = new Coroutine() };
            r.handle.routine = r;
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopRoutines(MonoBehaviour owner, Predicate<Routine> match)
        {
            foreach (Routine r in routines.ToArray())
                if (r.owner == (object)owner && match(r))
                {
                    r.done = true;
                    routines.Remove(r);
                }
        }

        static void Step(Routine r)
        {
            while (!r.done)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                    r.stack.Clear();
                }
                if (r.done) break;
                if (!moved)
                {
                    if (r.stack.Count > 0) r.stack.Pop();
                    if (r.stack.Count == 0) { r.done = true; routines.Remove(r); }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.waitFor = current;
                r.yieldedFrame = Time.frameCount;
                if (current is WaitForSeconds wait) r.resumeAt = Time.time + wait.seconds;
                return;
            }
        }

        static bool Ready(Routine r)
        {
            if (r.yieldedFrame >= Time.frameCount) return false;
            switch (r.waitFor)
            {
                case WaitForSeconds _: return Time.time >= r.resumeAt - 1e-5f;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.routine == null || c.routine.done;
                // Any other yielded value, null included, resumes on the next frame after Update;
                // Unity resumes WaitForFixedUpdate and WaitForEndOfFrame at their own points in
                // the frame.
                default: return true;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) DestroyTree(go, true);
            else if (obj is Component c && !(c is Transform)) DestroyComponent(c);
            else if (obj is Transform t) DestroyTree(t.gameObject, true);
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go, bool detach)
        {
            if (go.destroyed) return;
            bool live = IsLive(go) && go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && live && mb.enabledSelf && !mb.destroyed) Call(mb, "OnDisable", null, false);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, false);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", null, false);
                Forget(c);
            }
            go.destroyed = true;
            objects.Remove(go);
            if (detach && go.transform.parentTransform != null)
            {
                go.transform.parentTransform.children.Remove(go.transform);
                go.transform.parentTransform = null;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken && IsLive(c.gameObject) && c.gameObject.activeInHierarchy)
            {
                if (mb.enabledSelf) Call(mb, "OnDisable", null, false);
                Call(mb, "OnDestroy", null, false);
            }
            Forget(c);
            c.gameObject.components.Remove(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopRoutines(mb, r => true);
                invokes.RemoveAll(i => i.owner == (object)mb);
            }
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && mb.enabledSelf && !mb.destroyed && go.activeInHierarchy) yield return mb;
            }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in Running())
                    if (!mb.started)
                    {
                        mb.started = true;
                        any = true;
                        Call(mb, "Start", null, false);
                    }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Running())
                if (mb.started) Call(mb, message, null, false);
        }

        // A scene asked for during a frame comes up at the start of the next, as in Unity.
        internal static void Frame(float dt)
        {
            if (pendingScene != null) LoadPendingScene();
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            fixedTime += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            // No cap: Unity limits catch-up with Time.maximumDeltaTime, but here a long dt runs
            // every owed FixedUpdate step and adds the whole dt to Time.time.
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                RunStarts();
            }
            Time.deltaTime = frameDelta;
            Broadcast("Update");
            foreach (PendingInvoke invoke in invokes.ToArray())
                if (invoke.due <= Time.time + 1e-5f && invokes.Remove(invoke) && invoke.owner) Call(invoke.owner, invoke.method, null, false);
            foreach (Routine r in routines.ToArray())
                if (!r.done && Ready(r)) Step(r);
            Broadcast("LateUpdate");
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
                if (d.Value <= Time.time + 1e-5f && destroys.Remove(d)) DestroyNow(d.Key);
        }

        static void LoadPendingScene()
        {
            string scene = pendingScene;
            AsyncOperation operation = pendingOperation;
            pendingScene = null;
            pendingOperation = null;
            DestroyRoots(false);
            Application.loadedLevel = sceneOrder.IndexOf(scene);
            Application.loadedLevelName = scene;
            Build(scenes[scene]);
            // The operation is always done at the start of the next frame, unlike Unity, where
            // async loading may run over several frames.
            if (operation != null) operation.isDone = true;
        }

        // The newest first, as the scene's objects are torn down.
        static void DestroyRoots(bool kept)
        {
            GameObject[] leaving = objects.ToArray();
            for (int i = leaving.Length - 1; i >= 0; i--)
                if (leaving[i].transform.parentTransform == null && (kept || !leaving[i].keptOnLoad)) DestroyNow(leaving[i]);
        }

        internal static void Build(Action build)
        {
            deferring++;
            try { build(); }
            finally { deferring--; }
            if (deferring == 0)
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parentTransform == null) WakeTree(go);
        }

        internal static void Reset()
        {
            pendingScene = null;
            DestroyRoots(true);
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            errors.Clear();
            fixedTime = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Forget();
            CnControls.CnInputManager.Reset();
            Billing.BillingService.Reset();
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Engine.Routine routine;
    }
}
