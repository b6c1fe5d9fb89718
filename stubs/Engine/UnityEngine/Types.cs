// Stand-in for Unity's small value types, enums and static services (Time, Input, Screen,
// SystemInfo, Mathf, Handheld). Only what the hall's code uses; values come from EngineHost.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7 }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public enum ThreadPriority { Low, BelowNormal, Normal, High }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public class Event
    {
        public static Event current;

        public EventType type;
    }

    public static class Time
    {
        public static float time
        {
            get { return EngineHost.time; }
        }

        public static float realtimeSinceStartup
        {
            get { return EngineHost.realtime; }
        }

        public static float timeScale
        {
            get { return EngineHost.timeScale; }
            set { EngineHost.timeScale = value; }
        }
    }

    public static class Input
    {
        public static int touchCount
        {
            get { return EngineHost.touches.Length; }
        }

        public static Touch[] touches
        {
            get { return EngineHost.touches; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain writable fields fixed at 1280 by 720 in this stub; in Unity, width and
        /// height are read-only properties giving the current screen size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static bool autorotateToPortrait = true;
        public static bool autorotateToPortraitUpsideDown = true;
        public static bool autorotateToLandscapeLeft = true;
        public static bool autorotateToLandscapeRight = true;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public static class SystemInfo
    {
        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static DeviceType deviceType
        {
            // This is always Handheld in this stub, whatever the machine; Unity reports the kind
            // of device the player runs on.
            get { return DeviceType.Handheld; }
        }

        public static string deviceModel
        {
            // This is fixed text in this stub; Unity gives the model of the actual device.
            get { return "stand-in device"; }
        }

        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName + "-stand-in"; }
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : (value > 1f ? 1f : value);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            NativeSide.Call("device", "Vibrate", new object[0]);
        }
    }
}
