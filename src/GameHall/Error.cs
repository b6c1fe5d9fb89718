/*
 * Lazily created single instance whose Warning hands text straight to Unity's warning log.
 */
using UnityEngine;

namespace GameHall
{
    public class Error
    {
        private static Error _instance;

        public static Error instance
        {
            get { return _instance ?? (_instance = new Error()); }
        }

        public void Warning(string text)
        {
            Debug.LogWarning(text);
        }
    }
}
