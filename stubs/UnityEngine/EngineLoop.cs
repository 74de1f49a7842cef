// Stand-in for the Unity engine's player loop: frames of 1/targetFrameRate seconds of game time,
// fixed physics steps, Awake/OnEnable/Start/Update/OnDisable, Invoke, coroutines, Destroy at the
// end of the frame and scene loads. The host (example/) drives it with Frame or Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class Invocation { public string method; public float at; public float repeat; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        /// <summary>Exceptions thrown by scripts' message methods since the last Reset.</summary>
        public static readonly List<Exception> scriptErrors = new List<Exception>();
        static int deferring;
        static float fixedAccumulator;

        internal static bool Deferring => deferring > 0;

        /// <summary>Runs script code; as in the engine, an exception is logged and the loop goes on.</summary>
        internal static void Guard(Action body)
        {
            try { body(); }
            catch (Exception e)
            {
                if (e is System.Reflection.TargetInvocationException t) e = t.InnerException;
                scriptErrors.Add(e);
                Debug.LogError(e);
            }
        }

        /// <summary>Starts over with an empty scene, engine time at zero and the given data folder.</summary>
        public static void Reset(string dataFolder = null)
        {
            foreach (GameObject root in roots.ToList())
                foreach (GameObject go in root.transform.Descendants(true).ToList())
                {
                    foreach (Component c in go.components) c.destroyed = true;
                    go.destroyed = true;
                }
            roots.Clear();
            toDestroy.Clear();
            scriptErrors.Clear();
            fixedAccumulator = 0;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Physics2D.Reset();
            SonicBloom.Koreo.Koreographer.Reset();
            Application.SetDataFolder(dataFolder);
        }

        /// <summary>Runs the body with no Awake or OnEnable calls; the scene's objects wake together afterwards.</summary>
        public static void Deferred(Action body)
        {
            List<GameObject> before = roots.ToList();
            deferring++;
            try { body(); }
            finally { deferring--; }
            if (deferring == 0) foreach (GameObject root in roots.Except(before).ToList()) Activate(root);
        }

        /// <summary>Lets the given seconds of game time pass, frame by frame.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds * Time.FrameRate));
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            // Scripts get no FixedUpdate message in these steps, unlike Unity. Each step runs only
            // the 2D physics step and the coroutines waiting on WaitForFixedUpdate.
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.timeScale > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Physics2D.Step(Time.fixedDeltaTime);
                ResumeCoroutines(co => co.waitFor is WaitForFixedUpdate);
            }
            RunStarts();
            // Only Update is sent here. Scripts get no LateUpdate, though Unity sends it after
            // Update each frame.
            foreach (MonoBehaviour mb in LiveBehaviours().ToList())
                if (IsLive(mb) && mb.started) mb.SendMessageByName("Update");
            RunInvokes();
            ResumeCoroutines(Ready);
            EndOfFrame();
            Input.EndFrame();
        }

        /// <summary>The app sent away (true) or back (false): the scripts of active objects get
        /// OnApplicationFocus and OnApplicationPause, in the order the engine sends them.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (string message in paused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" })
                foreach (MonoBehaviour mb in LiveBehaviours().ToList())
                    if (IsLive(mb)) mb.SendMessageByName(message, message == "OnApplicationPause" ? paused : !paused);
        }

        /// <summary>Start, once, for each live behaviour that has not had it.</summary>
        static void RunStarts()
        {
            foreach (MonoBehaviour mb in LiveBehaviours().Where(m => !m.started).ToList())
                if (IsLive(mb) && !mb.started) { mb.started = true; mb.SendMessageByName("Start"); }
        }

        static bool IsLive(MonoBehaviour mb) { return mb.isEnabled && !mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy; }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (GameObject go in GameObject.AllActive())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.isEnabled && mb.awoken) yield return mb;
        }

        static IEnumerable<MonoBehaviour> AllBehaviours()
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in root.transform.Descendants(true))
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
        }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in AllBehaviours().ToList())
            {
                foreach (Invocation inv in mb.invokes.ToList())
                {
                    if (inv.at > Time.time || mb.destroyed || !mb.invokes.Contains(inv)) continue;
                    if (inv.repeat > 0) inv.at += inv.repeat; else mb.invokes.Remove(inv);
                    mb.SendMessageByName(inv.method);
                }
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case null: return true;
                case WaitForSeconds w: return Time.time >= co.resumeAt;
                case WaitForSecondsRealtime r: return Time.unscaledTime >= co.resumeAt;
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                // Any other yielded object, such as yield return 0, never counts as ready here, so
                // the coroutine waits for good. Unity resumes such a coroutine on the next frame,
                // as it does for null.
                default: return false;
            }
        }

        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (MonoBehaviour mb in LiveBehaviours().ToList())
                foreach (Coroutine co in mb.coroutines.ToList())
                    if (!co.done && co.resumeFrame < Time.frameCount && ready(co)) Step(co);
        }

        /// <summary>Runs a coroutine up to its next yield.</summary>
        internal static void Step(Coroutine co)
        {
            co.resumeFrame = Time.frameCount;
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more = false, failed = true;
                Guard(() => { more = top.MoveNext(); failed = false; });
                if (failed) break;
                if (!more) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = current;
                if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                if (current is WaitForSecondsRealtime r) co.resumeAt = Time.unscaledTime + r.seconds;
                return;
            }
            co.done = true;
            co.owner.coroutines.Remove(co);
        }

        internal static void Activate(GameObject go)
        {
            if (Deferring || !go.activeInHierarchy) return;
            foreach (GameObject g in go.transform.Descendants(false).ToList())
                foreach (Component c in g.components.ToArray())
                    if (g.activeInHierarchy) Awaken(c);
        }

        internal static void Awaken(Component c)
        {
            if (c is AudioSource audio && audio.playOnAwake && audio.isEnabled) audio.Play();
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; mb.SendMessageByName("Awake"); }
            if (mb.isEnabled && mb.gameObject.activeInHierarchy && !mb.destroyed) mb.SendMessageByName("OnEnable");
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (GameObject g in go.transform.Descendants(false).ToList())
                foreach (Component c in g.components.ToArray())
                    if (c is AudioSource audio) audio.Stop();
                    else if (c is MonoBehaviour mb && mb.awoken)
                    {
                        mb.StopAllCoroutines();
                        if (mb.isEnabled) mb.SendMessageByName("OnDisable");
                    }
        }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                List<Object> batch = toDestroy.ToList();
                toDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
            SceneManager.LoadPending();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                Deactivate(go);
                foreach (GameObject g in go.transform.Descendants(true).ToList())
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken) mb.SendMessageByName("OnDestroy");
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                }
                go.transform.AttachTo(null);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.isEnabled && c.gameObject.activeInHierarchy) mb.SendMessageByName("OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }
    }
}
