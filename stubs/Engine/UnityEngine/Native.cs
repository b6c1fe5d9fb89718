// Stand-in for the device: the Android activity reached through AndroidJavaClass /
// AndroidJavaObject, the iOS side, the OS (OpenURL) and the vibrator. Each call is printed and
// kept in NativeSide.calls; it answers default(T) unless NativeSide.answers holds an answer
// for that method.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class NativeSide
    {
        public static readonly List<string> calls = new List<string>();
        public static readonly Dictionary<string, object> answers = new Dictionary<string, object>();

        public static object Call(string side, string method, object[] args)
        {
            List<string> shown = new List<string>();
            foreach (object arg in args)
            {
                byte[] data = arg as byte[];
                shown.Add(data != null ? "byte[" + data.Length + "]" : "" + arg);
            }
            string call = method + "(" + string.Join(", ", shown) + ")";
            System.Console.WriteLine("[" + side + "] " + call);
            lock (calls)
            {
                calls.Add(call);
            }
            object answer;
            return answers.TryGetValue(method, out answer) ? answer : null;
        }
    }

    public static class iOSNative
    {
        public static void Call(string method, params object[] args)
        {
            NativeSide.Call("ios", method, args);
        }
    }

    public class AndroidJavaObject
    {
        private readonly string _name;

        public AndroidJavaObject(string className)
        {
            _name = className;
        }

        public void Call(string methodName, params object[] args)
        {
            NativeSide.Call("android", methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object answer = NativeSide.Call("android", methodName, args);
            return answer is T ? (T)answer : default(T);
        }

        /// <summary>
        /// The one static the hall reads is UnityPlayer.currentActivity: the activity stand-in.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
