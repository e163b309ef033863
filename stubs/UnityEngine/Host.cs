// Stand-in for the Unity player loop, the part the engine plays around the scripts: Host.Frame
// runs one frame (queued Java messages, Start, FixedUpdate, Update, coroutines) and Host.Focus
// sends OnApplicationFocus. Both are the stand-in's own calls, made by the example or a test in
// the engine's place. Coroutine and WaitForSeconds are the yield instructions the frames resume.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Queue<string[]> messages = new Queue<string[]>();
        internal static int frameCount;

        /// <summary>Set by Application.Quit: the frames stop. The host may clear it to play on.</summary>
        public static bool quit;

        public static void Frame(float seconds)
        {
            if (quit)
                return;
            frameCount++;
            // Unscaled and scaled delta are equal here because this stub has no time scale; Unity
            // scales deltaTime by Time.timeScale.
            Time.deltaTime = Time.unscaledDeltaTime = seconds;
            Time.time += seconds;

            string[][] arrived;
            lock (messages)
            {
                arrived = messages.ToArray();
                messages.Clear();
            }
            foreach (string[] m in arrived)
            {
                GameObject go = GameObject.Find(m[0]);
                if (go == null)
                    Debug.LogWarning("UnitySendMessage: no GameObject " + m[0]);
                else
                    go.SendMessage(m[1], m[2]);
            }

            foreach (Behaviour b in Running())
            {
                if (!b.started)
                {
                    b.started = true;
                    b.Message("Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, with deltaTime still the frame's
            // length. Unity runs it zero or more times per frame on its fixed timestep.
            foreach (Behaviour b in Running())
                b.Message("FixedUpdate");
            foreach (Behaviour b in Running())
                b.Message("Update");

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
                else if (c.Ready())
                    c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        public static void Focus(bool focus)
        {
            Broadcast("OnApplicationFocus", focus);
        }

        internal static void Broadcast(string methodName, object value)
        {
            foreach (Behaviour b in behaviours.ToArray())
                b.Message(methodName, value);
        }

        static Behaviour[] Running()
        {
            return behaviours.Where(b => b.running).ToArray();
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object wait;
        float resumeAt;
        int stepFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            stepFrame = Host.frameCount;
            done = !routine.MoveNext();
            wait = done ? null : routine.Current;
            if (wait is WaitForSeconds w)
                resumeAt = Time.time + w.seconds;
        }

        internal bool Ready()
        {
            if (stepFrame == Host.frameCount)
                return false;
            if (wait is WaitForSeconds)
                return Time.time >= resumeAt;
            if (wait is WWW www)
                return www.isDone;
            if (wait is Coroutine c)
                return c.done;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
