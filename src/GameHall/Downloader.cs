/*
 * Fetches files through WWW or the disk cache and turns their bytes into assets. Given a version,
 * Downloader<T> reads the cached copy in its constructor; otherwise it starts a WWW and counts it
 * with DownloadManager. IsDone takes in finished bytes and caches them. Get blocks until done and
 * returns text or an asset from the bundle, which is loaded from the bytes on demand.
 * GameObjectDownloader registers itself for a callback and instantiates the loaded prefab.
 */
using System;
using System.Text;
using UnityEngine;

namespace GameHall
{
    public enum DownloadableResourcesStatus
    {
        None,
        Pause,
        Downloading,
        Done,
        Instantiated,
    }

    public interface IDownloadableResources
    {
        bool isDone { get; }

        float progress { get; }

        void StartDownload(Action<string> finish);
    }

    public interface IDownloader
    {
        float ProgressFloat();

        bool IsDone();

        void Unload(bool unloadAllLoadedObjects);

        AssetBundle assetBundle { get; }
    }

    /// <summary>
    /// One download. With a version (0 or more) it goes through the file cache: a cached copy of
    /// that version is used without a download, and a new download is cached once done.
    /// </summary>
    public class Downloader<T> : IDownloader where T : UnityEngine.Object
    {
        private readonly string _name;
        private readonly string _url;
        private readonly int _version;
        private WWW _www;
        private byte[] _bytes;
        private AssetBundle _bundle;

        public Downloader(string name, string url, int version)
        {
            _name = name;
            _url = url;
            _version = version;
            // A version of -1, as DownloadManager passes when none is given, skips the cache for
            // both reading and writing.
            if (version >= 0)
            {
                _bytes = CachingMng.Read(url, version);
            }
            // On a cache miss the download starts right here in the constructor.
            if (_bytes == null)
            {
                _www = new WWW(url);
                DownloadManager.instance.Count(_www);
            }
        }

        public bool IsDone()
        {
            // When the bytes came from the cache, _www is null, and the && stops before it is
            // read.
            if (_bytes == null && _www.isDone)
            {
                // Bytes are taken even on error, so IsDone turns true and the batch can finish;
                // only error-free bytes are written to the cache.
                _bytes = _www.bytes;
                if (_www.error != null)
                {
                    Debug.LogWarning("download " + _url + " failed: " + _www.error);
                }
                else if (_version >= 0)
                {
                    CachingMng.Write(_url, _version, _bytes);
                }
            }
            return _bytes != null;
        }

        public float ProgressFloat()
        {
            // Reports 1 once the bytes are in, whether they came from the cache or the network.
            return _bytes != null ? 1f : _www.progress;
        }

        /// <summary>
        /// Waits for the download. A TextAsset is the downloaded text; any other kind is the asset
        /// of this download's name in its bundle.
        /// </summary>
        public T Get()
        {
            // Polls every 5 ms on the calling thread; called on the frame thread, it holds that
            // frame until done.
            while (!IsDone())
            {
                System.Threading.Thread.Sleep(5);
            }
            if (typeof(T) == typeof(TextAsset))
            {
                // Decodes as UTF-8 and strips a leading byte-order mark character before building
                // the text.
                return new TextAsset(new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF')) as T;
            }
            // The asset is looked up by this downloader's name.
            return assetBundle.LoadAsset<T>(_name);
        }

        public AssetBundle assetBundle
        {
            get
            {
                // Stays null until the bytes are in; after Unload, the next access loads the
                // bundle again from the same bytes.
                if (_bundle == null && IsDone())
                {
                    _bundle = AssetBundle.LoadFromMemory(_bytes);
                }
                return _bundle;
            }
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (_bundle != null)
            {
                // Clearing _bundle lets assetBundle load a fresh bundle later.
                _bundle.Unload(unloadAllLoadedObjects);
                _bundle = null;
            }
        }
    }

    /// <summary>
    /// Downloads a view's bundle; Get instantiates the view.
    /// </summary>
    public class GameObjectDownloader : Downloader<GameObject>
    {
        public GameObjectDownloader(DownloadManager.Pipe pipe, string sName, string sUrl, int nVersion, ThreadPriority priority, Action<string> UserPostProcess)
            : base(sName, sUrl, nVersion)
        {
            // Watches itself so UserPostProcess runs once this download, and the rest of its
            // batch, are done.
            DownloadManager.instance.Watch(pipe, sName, this, UserPostProcess);
        }

        public new virtual GameObject Get()
        {
            return Get(true);
        }

        public virtual GameObject Get(bool active)
        {
            // Get(false) leaves the copy inactive for the caller to activate.
            GameObject view = (GameObject)UnityEngine.Object.Instantiate(base.Get());
            view.SetActive(active);
            return view;
        }
    }
}
