// Stand-in for the engine's player loop, in game time: a fixed step a frame, scaled by
// Time.timeScale. Each frame runs pending Starts, Update, coroutines, invokes, the physics step,
// tweens, LateUpdate, end-of-frame coroutines and deferred destroys. An exception in a message,
// coroutine step or click is logged and ends only that call. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static float frameStep = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Action> later = new List<Action>();
        internal static double time;
        static int frameCount;

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly ConditionalWeakTable<object, object> ids = new ConditionalWeakTable<object, object>();
        static long nextId;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
        }

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.Where(o => !o.destroyed).ToArray(); }
        }

        /// <summary>Runs frames for this many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / frameStep);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            // No FixedUpdate message is sent to scripts in any frame. Unity calls FixedUpdate on
            // each fixed physics step.
            float dt = frameStep * Time.timeScale;
            frameCount++;
            time += dt;
            Time.deltaTime = dt;

            Action[] due = later.ToArray();
            later.Clear();
            foreach (Action action in due) Guard(action.Target ?? "PlayerLoop", "Later", action);
            RunStarts();
            foreach (MonoBehaviour behaviour in Behaviours()) Call(behaviour, "Update");
            ResumeCoroutines(c => c.frame != frameCount && !(c.waiting is WaitForFixedUpdate) && !(c.waiting is WaitForEndOfFrame));
            RunInvokes();
            if (dt > 0) Physics2D.Step(dt);
            ResumeCoroutines(c => c.waiting is WaitForFixedUpdate);
            DG.Tweening.DOTween.Update(dt);
            Holoville.HOTween.HOTween.Update(dt);
            foreach (MonoBehaviour behaviour in Behaviours()) Call(behaviour, "LateUpdate");
            ResumeCoroutines(c => c.waiting is WaitForEndOfFrame);
            DestroyPending();
        }

        /// <summary>Sends OnApplicationPause to every script on an active object.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour behaviour in Behaviours()) Call(behaviour, "OnApplicationPause", paused);
        }

        /// <summary>Sends OnApplicationQuit to every script on an active object.</summary>
        public static void SendApplicationQuit()
        {
            foreach (MonoBehaviour behaviour in Behaviours()) Call(behaviour, "OnApplicationQuit");
        }

        /// <summary>A click as the event system gives it: pointer down, pointer up, then onClick.</summary>
        public static bool Click(GameObject target)
        {
            UI.Button button = target.GetComponent<UI.Button>();
            if (button == null || !target.activeInHierarchy) return false;
            EventSystems.PointerEventData data = new EventSystems.PointerEventData();
            foreach (EventSystems.IPointerDownHandler handler in target.components.OfType<EventSystems.IPointerDownHandler>().ToArray())
                Guard(handler, "OnPointerDown", () => handler.OnPointerDown(data));
            foreach (EventSystems.IPointerUpHandler handler in target.components.OfType<EventSystems.IPointerUpHandler>().ToArray())
                Guard(handler, "OnPointerUp", () => handler.OnPointerUp(data));
            if (!button.enabled || !button.interactable) return false;
            Guard(button, "onClick", () => button.onClick.Invoke());
            return true;
        }

        /// <summary>Destroys every object and clears the loop, for a fresh scene.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            pendingDestroy.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            later.Clear();
            Physics2D.Reset();
            MoPubAndroid.Reset();
            MoPubManager.Reset();
            DG.Tweening.DOTween.Clear();
            Holoville.HOTween.HOTween.Clear();
            Input.touches = new Touch[0];
            Time.timeScale = 1f;
            time = 0;
        }

        // Runs the action at the start of the next frame (an SDK's answer from the device).
        internal static void Later(Action action)
        {
            later.Add(action);
        }

        internal static long IdOf(object o)
        {
            return (long)ids.GetValue(o, k => ++nextId);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour behaviour = c as MonoBehaviour;
                    if (behaviour != null && behaviour.enabled && behaviour.awoken && !behaviour.destroyed) result.Add(behaviour);
                }
            }
            return result;
        }

        // Awake for every script that now sits on an active object; Start is queued.
        internal static void Activated(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour == null || behaviour.awoken) continue;
                behaviour.awoken = true;
                // Only Awake is sent here, and this stub never sends OnEnable. Unity sends
                // OnEnable right after Awake.
                Call(behaviour, "Awake");
                pendingStart.Add(behaviour);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Activated(child.gameObject);
            }
        }

        // Coroutines of scripts below a deactivated object stop.
        internal static void Deactivated(GameObject go)
        {
            // No OnDisable is sent to these scripts. Unity sends OnDisable when their object goes
            // inactive in the hierarchy.
            coroutines.RemoveAll(c => c.owner.gameObject == go || IsBelow(c.owner.transform, go.transform));
        }

        static bool IsBelow(Transform t, Transform ancestor)
        {
            for (Transform p = t; p != null; p = p.parent)
            {
                if (p == ancestor) return true;
            }
            return false;
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] ready = pendingStart.Where(b => !b.destroyed && b.gameObject.activeInHierarchy && b.enabled).ToArray();
                if (ready.Length == 0) break;
                foreach (MonoBehaviour behaviour in ready)
                {
                    pendingStart.Remove(behaviour);
                    if (behaviour.started) continue;
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[key] = method;
            }
            return method;
        }

        // 1: the object's scripts take trigger messages, 2: collision messages.
        internal static int Listens(GameObject go)
        {
            int flags = 0;
            foreach (Component c in go.components)
            {
                if (!(c is MonoBehaviour)) continue;
                Type type = c.GetType();
                if (FindMethod(type, "OnTriggerEnter2D", 1) != null || FindMethod(type, "OnTriggerStay2D", 1) != null) flags |= 1;
                if (FindMethod(type, "OnCollisionEnter2D", 1) != null || FindMethod(type, "OnCollisionStay2D", 1) != null) flags |= 2;
            }
            return flags;
        }

        internal static void SendMessage(GameObject go, string name, object argument)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour != null && behaviour.enabled && !behaviour.destroyed) Call(behaviour, name, argument);
            }
        }

        static void Call(MonoBehaviour behaviour, string name, params object[] arguments)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name, arguments.Length);
            if (method == null || behaviour.destroyed) return;
            Guard(behaviour, name, () => method.Invoke(behaviour, arguments));
        }

        static void Guard(object owner, string name, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError("Exception in " + owner.GetType().Name + "." + name + ": " + inner);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            Advance(coroutine);
            if (!coroutine.done) coroutines.Add(coroutine);
            return coroutine;
        }

        // Steps the coroutine until it waits on something or ends.
        static void Advance(Coroutine coroutine)
        {
            coroutine.waiting = null;
            coroutine.frame = frameCount;
            while (coroutine.stack.Count > 0)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool more = false;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError("Exception in coroutine of " + coroutine.owner.GetType().Name + ": " + e);
                    coroutine.stack.Clear();
                    break;
                }
                if (!more)
                {
                    coroutine.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    coroutine.stack.Push((IEnumerator)current);
                    continue;
                }
                coroutine.waiting = current;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null) coroutine.resumeAt = time + wait.seconds;
                return;
            }
            coroutine.done = true;
        }

        static void ResumeCoroutines(Func<Coroutine, bool> phase)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done || !coroutines.Contains(coroutine) || !phase(coroutine)) continue;
                if (coroutine.owner.destroyed)
                {
                    coroutine.done = true;
                    continue;
                }
                if (coroutine.waiting is WaitForSeconds && time + 1e-6 < coroutine.resumeAt) continue;
                Coroutine inner = coroutine.waiting as Coroutine;
                if (inner != null && !inner.done) continue;
                WaitWhile waitWhile = coroutine.waiting as WaitWhile;
                if (waitWhile != null && waitWhile.condition()) continue;
                Advance(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (Invocation invocation in invokes.ToArray())
            {
                int calls = 0;
                while (invokes.Contains(invocation) && invocation.next <= time + 1e-6 && calls++ < 1000)
                {
                    if (invocation.owner.destroyed)
                    {
                        invokes.Remove(invocation);
                        break;
                    }
                    if (invocation.rate > 0) invocation.next += invocation.rate;
                    else invokes.Remove(invocation);
                    Call(invocation.owner, invocation.method);
                }
            }
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            // Scripts are only marked destroyed and get no OnDestroy call. Unity sends OnDestroy
            // to scripts as they are destroyed.
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.transform.Detach();
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
            }
            else
            {
                Component component = (Component)obj;
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
        }
    }
}
