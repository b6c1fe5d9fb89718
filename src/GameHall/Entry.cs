using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// The hall's settings (Resources/entry.txt, "key=value" lines): server addresses and the
    /// version id until the native side tells the real one.
    /// </summary>
    public class Entry
    {
        private static Entry _instance;
        private static Dictionary<string, string> _settings;

        public string VERSION_ID = Setting("version");

        public static Entry instance
        {
            get { return _instance ?? (_instance = new Entry()); }
        }

        public string VERSION
        {
            get { return VERSION_ID; }
        }

        /// <summary>
        /// Called once the config list is read; the hall keeps nothing of it here.
        /// </summary>
        public void ConfigInit()
        {
        }

        /// <summary>
        /// Where the config tables and the UI and sound bundles are.
        /// </summary>
        public static string getpath
        {
            get { return Setting("resourceServer"); }
        }

        public static string getConfigServer
        {
            get { return Setting("configServer"); }
        }

        public static string logServer
        {
            get { return Setting("logServer"); }
        }

        public static string DeviceID
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }

        private static string Setting(string key)
        {
            if (_settings == null)
            {
                _settings = new Dictionary<string, string>();
                foreach (string line in Resources.Load<TextAsset>("entry").text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] pair = line.Trim().Split(new char[] { '=' }, 2);
                    _settings[pair[0]] = pair[1];
                }
            }
            return _settings[key];
        }
    }
}
