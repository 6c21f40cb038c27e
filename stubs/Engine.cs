// A plain stand-in for the Unity engine, not Unity: the frame loop that Unity's player runs. Frames
// are a fixed 0.02 s, so that runs repeat exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        // Time.time is the end of the frame last played, so input typed between frames counts as
        // given at that time.
        internal static int frame;

        // One frame: Awake and Start where still due, FixedUpdate, the physics step, Update,
        // coroutines, LateUpdate, then the end-of-frame destroys and scene loads.
        public static void Step()
        {
            frame++;
            GameObject[] live = objects.ToArray();
            foreach (GameObject go in live) Awake(go);
            foreach (GameObject go in live)
                foreach (MonoBehaviour b in Scripts(go))
                    if (!b.started && b.enabled && go.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            Send(live, "FixedUpdate");
            Physics.Step();
            Send(live, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.owner) coroutines.Remove(c);
                else if (frame >= c.resumeFrame && !Advance(c)) coroutines.Remove(c);
            Send(live, "LateUpdate");
            while (destroying.Count > 0)
            {
                Object o = destroying[0];
                destroying.RemoveAt(0);
                if (o is GameObject go) DestroyNow(go);
                else if (o is not null) o.destroyed = true;
            }
            SceneManagement.SceneManager.Carry();
        }

        internal static void Awake(GameObject go)
        {
            if (go.activeInHierarchy)
                foreach (MonoBehaviour b in Scripts(go))
                    if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
        }

        static void Send(GameObject[] live, string message)
        {
            foreach (GameObject go in live) Send(go, message);
        }

        // A message goes by name to the started, enabled scripts of an active object.
        internal static void Send(GameObject go, string message, params object[] args)
        {
            if (!go || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in Scripts(go))
                if (b.started && b.enabled && !b.destroyed) Call(b, message, args);
        }

        static MonoBehaviour[] Scripts(GameObject go) => go.components.OfType<MonoBehaviour>().ToArray();

        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m))
                methods[(b.GetType(), message)] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c)) coroutines.Add(c);
            return c;
        }

        // Runs the coroutine to its next yield; a WaitForSeconds resumes it at the first frame
        // whose game time has reached the wait, anything else at the next frame.
        static bool Advance(Coroutine c)
        {
            if (!c.routine.MoveNext()) return false;
            float wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0;
            c.resumeFrame = frame + Math.Max(1, (int)Math.Ceiling(wait / Time.fixedDeltaTime - 0.001));
            return true;
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (MonoBehaviour b in Scripts(go))
                if (b.awoken) Call(b, "OnDestroy");
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.parent = null;
            objects.Remove(go);
        }
    }
}
