using System.Collections.Generic;

namespace GameHall
{
    /// <summary>
    /// The player's input (the UI camera) is stopped while any key holds it.
    /// </summary>
    public class InputMng
    {
        private static InputMng _instance;

        private readonly HashSet<string> _stops = new HashSet<string>();

        public static InputMng instance
        {
            get { return _instance ?? (_instance = new InputMng()); }
        }

        public void Start(string key)
        {
            _stops.Remove(key);
            Main.instance.uiCamera.enabled = _stops.Count == 0;
        }

        public void Stop(string key)
        {
            _stops.Add(key);
            Main.instance.uiCamera.enabled = false;
        }
    }
}
