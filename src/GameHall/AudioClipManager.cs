/*
 * Keeps the hall's sound rows and the current game's rows, reports which of their bundles need a
 * download, and loads the hall's clips. Init must run before StartLoading, which walks the rows
 * Init stored. Every loader shares ClipsLoaded as its callback, so DownloadManager treats them as
 * one batch and ClipsLoaded runs once, collecting every clip by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// The hall's sounds (the music table) and the current game's (its own music table).
    /// </summary>
    public class AudioClipManager
    {
        private static AudioClipManager _instance;

        /// <summary>
        /// Rows are comma lists: column 1 is the name, column 2 the path under Entry.getpath,
        /// column 3 the version.
        /// </summary>
        private List<string> _rows = new List<string>();
        private List<string> _curRows = new List<string>();
        private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
        private Dictionary<string, Downloader<AudioClip>> _loaders;
        private Action<bool> _loadFinish;

        public static AudioClipManager Instance
        {
            get { return _instance ?? (_instance = new AudioClipManager()); }
        }

        public List<UpdateAsset> Init()
        {
            _rows = ConfigManager.instance.Parse(ConfigManager.ConfigLib.music);
            return CachingMng.UpdateList(_rows);
        }

        public List<UpdateAsset> InitCur(uint key)
        {
            _curRows = ConfigManager.instance.ParseCur(key);
            return CachingMng.UpdateList(_curRows);
        }

        /// <summary>
        /// Loads every clip of the hall's music table, then calls back.
        /// </summary>
        public void StartLoading(Action<bool> finish)
        {
            _loadFinish = finish;
            _loaders = new Dictionary<string, Downloader<AudioClip>>();
            foreach (string row in _rows)
            {
                string[] values = row.Trim().Split(',');
                // A repeated name keeps only the later loader in the dictionary, though both
                // requests stay in the batch.
                _loaders[values[1]] = DownloadManager.instance.DownLoadAndCache<AudioClip>(DownloadManager.Pipe.P4, values[1], Entry.getpath + values[2], Convert.ToInt32(values[3]), ClipsLoaded, false);
            }
            // With no rows, no download callback would ever come, so loading finishes at once.
            if (_loaders.Count == 0)
            {
                _loadFinish(true);
            }
        }

        private void ClipsLoaded(string name)
        {
            foreach (KeyValuePair<string, Downloader<AudioClip>> loader in _loaders)
            {
                // Get blocks until the download is done and loads the asset of the row's name from
                // its bundle. Unload(false) keeps the clip itself.
                _clips[loader.Key] = loader.Value.Get();
                loader.Value.Unload(false);
            }
            _loadFinish(true);
        }

        /// <summary>
        /// Forgets the current game's sounds.
        /// </summary>
        public void UnloadCur(bool unloadAllLoadedObjects)
        {
            // Only the current game's row list is reset.
            _curRows = new List<string>();
        }

        public void SetBKSoundVal(float val)
        {
            UnitySound.SetBKSoundVal(val);
        }

        public void SetSoundVal(float val)
        {
            UnitySound.SetSoundVal(val);
        }
    }
}
