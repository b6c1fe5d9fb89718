// Stand-in for the Unity player loop: what the engine does each frame for the live scripts
// (Awake, Start, Update, coroutines, LateUpdate, OnGUI, end of frame), the clock, the platform
// settings, pause and quit. A host program or a test drives it; it is not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
        }

        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly Queue<EventType> _keys = new Queue<EventType>();

        public static float deltaTime = 1f / 30f;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
        /// <summary>Touches seen by the next frame only.</summary>
        public static Touch[] touches = new Touch[0];
        public static bool quitRequested;

        internal static float time;
        internal static float realtime;
        internal static float timeScale = 1f;

        /// <summary>
        /// Moves the clock on without running a frame, as if that much time passed.
        /// </summary>
        public static void Advance(float seconds)
        {
            realtime += seconds;
            time += seconds * timeScale;
        }

        public static void Key(EventType type)
        {
            _keys.Enqueue(type);
        }

        public static void Frame()
        {
            Advance(deltaTime);
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started)
                {
                    mb.started = true;
                    Invoke(mb, "Start", new object[0]);
                }
            }
            Broadcast(live, "Update");
            Step(false);
            Broadcast(live, "LateUpdate");
            do
            {
                Event.current = new Event();
                // Each queued key gets its own OnGUI pass, and a Repaint pass is sent only when no
                // key is queued. No Layout pass is sent, unlike Unity, which sends Layout before
                // each event and a Repaint every frame.
                Event.current.type = _keys.Count > 0 ? _keys.Dequeue() : EventType.Repaint;
                Broadcast(live, "OnGUI");
            }
            while (_keys.Count > 0);
            Step(true);
            touches = new Touch[0];
        }

        public static void Pause(bool paused)
        {
            Broadcast(Live(), "OnApplicationPause", paused);
        }

        public static void Quit()
        {
            Broadcast(Live(), "OnApplicationQuit");
            quitRequested = true;
        }

        /// <summary>
        /// Empties the scene and stops every coroutine, as loading a new empty scene would.
        /// </summary>
        public static void Clear()
        {
            // Objects passed to DontDestroyOnLoad are destroyed too, and timeScale is reset,
            // unlike a Unity scene load, which keeps both.
            foreach (GameObject go in GameObject.scene.ToArray())
            {
                Object.Destroy(go);
            }
            _routines.Clear();
            quitRequested = false;
            timeScale = 1f;
        }

        private static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.scene.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.components.ToArray())
                {
                    MonoBehaviour mb = component as MonoBehaviour;
                    if (mb != null && mb.enabled)
                    {
                        // A script on an object made active later, or on a copy made by
                        // Instantiate, gets Awake only here, at the next Frame, Pause or Quit.
                        // Unity calls Awake at once in both cases.
                        Awake(mb);
                        live.Add(mb);
                    }
                }
            }
            return live;
        }

        private static void Broadcast(List<MonoBehaviour> live, string method, params object[] args)
        {
            foreach (MonoBehaviour mb in live)
            {
                if (mb.gameObject.activeInHierarchy)
                {
                    Invoke(mb, method, args);
                }
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Invoke(mb, "Awake", new object[0]);
            }
        }

        internal static MethodInfo Find(MonoBehaviour mb, string method, int count)
        {
            for (Type type = mb.GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo info in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (info.Name == method && info.GetParameters().Length == count)
                    {
                        return info;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Calls a script's method by name, as Unity does; an exception thrown there, or an
        /// argument the method can't take, is logged, not passed on.
        /// </summary>
        internal static object Invoke(MonoBehaviour mb, string method, object[] args)
        {
            MethodInfo info = Find(mb, method, args.Length);
            try
            {
                return info == null ? null : info.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException)
            {
                Debug.LogError("Failed to call function " + method + " of class " + mb.GetType().Name + ": the argument does not fit");
            }
            return null;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            Routine routine = new Routine();
            routine.owner = owner;
            routine.name = name;
            routine.body = body;
            _routines.Add(routine);
            MoveNext(routine);
            return new Coroutine();
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            _routines.RemoveAll(r => r.owner == owner && r.name == name);
        }

        private static void Step(bool endOfFrame)
        {
            foreach (Routine routine in _routines.ToArray())
            {
                if (!_routines.Contains(routine))
                {
                    continue;
                }
                // A script removed with Destroy keeps its coroutines running while its object
                // stays active, unlike Unity, which stops them with the script.
                if (!routine.owner.gameObject.activeInHierarchy)
                {
                    _routines.Remove(routine);
                    continue;
                }
                if (Ready(routine.body.Current, endOfFrame))
                {
                    MoveNext(routine);
                }
            }
        }

        private static bool Ready(object wait, bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return time >= ((WaitForSeconds)wait).until;
            }
            if (wait is WWW)
            {
                return ((WWW)wait).isDone;
            }
            return true;
        }

        private static void MoveNext(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                _routines.Remove(routine);
            }
        }
    }
}
