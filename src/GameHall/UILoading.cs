/*
 * One busy indicator shared by callers that each hold it under their own key; it stays active
 * until the last key is released.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// The busy indicator: shown while any key holds it.
    /// </summary>
    public class UILoading
    {
        private static UILoading _instance;

        private readonly HashSet<string> _keys = new HashSet<string>();
        private GameObject _loading;

        public static UILoading Instance
        {
            get { return _instance ?? (_instance = new UILoading()); }
        }

        /// <summary>
        /// Must run before Show or Hide, which use _loading; running it again drops every key and
        /// makes a new, hidden object.
        /// </summary>
        public void Load()
        {
            _keys.Clear();
            _loading = new GameObject("UILoading");
            _loading.SetActive(false);
        }

        public void Show(string key)
        {
            // A repeated key counts once, so one Hide releases it.
            _keys.Add(key);
            _loading.SetActive(true);
        }

        public void Hide(string key)
        {
            _keys.Remove(key);
            _loading.SetActive(_keys.Count > 0);
        }

        public bool Have(string key)
        {
            return _keys.Contains(key);
        }
    }
}
