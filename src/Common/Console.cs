using System.Collections.Generic;

namespace Common
{
    public enum LogLevel
    {
        Log,
        Warning,
        Error,
        Notice,
    }

    /// <summary>
    /// The in-game log. Main.OnLog feeds it from the engine's log hook, so it never calls
    /// Debug.Log itself.
    /// </summary>
    public class Console
    {
        private static Console _instance;

        public static readonly List<LogRecord> records = new List<LogRecord>();

        /// <summary>
        /// The state of the last upload, as shown to the player.
        /// </summary>
        public static string uploadStr = string.Empty;

        public bool isUploading;

        public static Console instance
        {
            get { return _instance ?? (_instance = new Console()); }
        }

        public static void Log(string message)
        {
            records.Add(new LogRecord(message, LogLevel.Log));
        }

        public static void LogWarning(string message)
        {
            records.Add(new LogRecord(message, LogLevel.Warning));
        }

        public static void LogError(string message)
        {
            records.Add(new LogRecord(message, LogLevel.Error));
        }

        public static void LogNotice(string message)
        {
            records.Add(new LogRecord(message, LogLevel.Notice));
        }

        public void Upload(string text, bool error)
        {
            isUploading = true;
            Main.instance.UploadLogs(text, error);
        }
    }
}
