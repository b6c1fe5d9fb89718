/*
 * One mask shared by callers that each lock it under their own key with a depth; it stays active
 * until the last key unlocks.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// The mask over the UI: shown while any key holds it.
    /// </summary>
    public class UIMask
    {
        private static UIMask _instance;

        private readonly Dictionary<string, int> _locks = new Dictionary<string, int>();
        private GameObject _mask;
        private int _alpha;

        public static UIMask Instance
        {
            get { return _instance ?? (_instance = new UIMask()); }
        }

        public void Load()
        {
            // Must run before Lock or UnLock, which use _mask; running it again also drops every
            // earlier lock.
            _locks.Clear();
            _mask = new GameObject("UIMask");
            _mask.SetActive(false);
        }

        public void Lock(string key, int depth)
        {
            // Locking a key again only replaces its depth, so a single UnLock still frees it;
            // unlocking an unknown key removes nothing.
            _locks[key] = depth;
            _mask.SetActive(true);
        }

        public void UnLock(string key)
        {
            _locks.Remove(key);
            _mask.SetActive(_locks.Count > 0);
        }

        public void SetMaskAlpha(int alpha)
        {
            _alpha = alpha;
        }
    }
}
