using System.Collections.Generic;

namespace GameHall
{
    /// <summary>
    /// The text table: "id,text" rows; the text may hold commas and {0}-style places.
    /// </summary>
    public class TextManager
    {
        private static TextManager _instance;

        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static TextManager Instance
        {
            get { return _instance ?? (_instance = new TextManager()); }
        }

        public void Load()
        {
            _texts.Clear();
            foreach (string row in ConfigManager.instance.Parse(ConfigManager.ConfigLib.text))
            {
                int comma = row.IndexOf(',');
                _texts[row.Substring(0, comma)] = row.Substring(comma + 1).TrimEnd('\r');
            }
        }

        /// <summary>
        /// An id the table lacks gives the id itself.
        /// </summary>
        public string GetByID(string id)
        {
            string text;
            return _texts.TryGetValue(id, out text) ? text : id;
        }

        public string GetByID(string id, params object[] args)
        {
            return string.Format(GetByID(id), args);
        }
    }
}
