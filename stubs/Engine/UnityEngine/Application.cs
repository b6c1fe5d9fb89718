// Stand-in for Unity's Application, Debug, PlayerPrefs and Resources. The log hook, the saved
// preferences (a file under persistentDataPath) and the Resources folder shipped beside the
// program behave like Unity's; nothing else of Unity is here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static bool _logging;

        public static RuntimePlatform platform
        {
            get { return EngineHost.platform; }
        }

        public static string persistentDataPath
        {
            get { return EngineHost.persistentDataPath; }
        }

        public static NetworkReachability internetReachability
        {
            get { return EngineHost.reachability; }
        }

        public static void OpenURL(string url)
        {
            NativeSide.Call("os", "OpenURL", new object[] { url });
        }

        public static void Quit()
        {
            EngineHost.Quit();
        }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            System.Console.WriteLine("[" + type + "] " + message);
            // A handler that logs again is not called back again, as in Unity.
            if (_logging || logMessageReceived == null)
            {
                return;
            }
            _logging = true;
            try
            {
                logMessageReceived(message, stackTrace, type);
            }
            finally
            {
                _logging = false;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // A null message throws NullReferenceException here and in LogWarning, whereas Unity
            // logs it as "Null".
            Application.Log(message.ToString(), "", LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.Log(message.ToString(), "", LogType.Warning);
        }

        /// <summary>
        /// Internal here, so scripts cannot call it, while Unity's Debug.LogError and LogException
        /// are public.
        /// </summary>
        internal static void LogError(object message)
        {
            Application.Log(message.ToString(), "", LogType.Error);
        }

        /// <summary>
        /// The stack is the scripts' frames only, as Unity shows it: the stand-in's own calls
        /// into a script are left out.
        /// </summary>
        internal static void LogException(Exception e)
        {
            List<string> frames = new List<string>();
            foreach (string frame in (e.StackTrace ?? "").Split('\n'))
            {
                if (frame.Contains("InvokeStub_") || frame.Contains(" System.Reflection.") || frame.Contains(" System.RuntimeMethodHandle.") || frame.Contains(" UnityEngine.EngineHost."))
                {
                    break;
                }
                frames.Add(frame);
            }
            Application.Log(e.GetType().Name + ": " + e.Message, string.Join("\n", frames), LogType.Exception);
        }
    }

    public static class PlayerPrefs
    {
        private static string _file;
        private static Dictionary<string, string> _values;

        private static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (file != _file)
                {
                    _file = file;
                    _values = new Dictionary<string, string>();
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] pair = line.Split('\t');
                            _values[pair[0]] = pair[1];
                        }
                    }
                }
                return _values;
            }
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.WriteAllLines(_file, lines);
        }
    }

    /// <summary>
    /// Loads from the Resources folder copied beside the program; a missing file gives null.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
                    {
                        return Assets.Make<T>(Path.GetFileName(path), Path.GetExtension(file), File.ReadAllBytes(file));
                    }
                }
            }
            return null;
        }
    }
}
