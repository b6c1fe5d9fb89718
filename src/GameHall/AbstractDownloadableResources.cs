/*
 * Tracks one downloadable resource through a status lifecycle and leaves the actual fetching to an
 * IDownloader. StartDownload runs the subclass's Init, marks the status Downloading and subscribes
 * WaitForDownloadFinish to Main.updateDownloadEvent. On each raise of that event it checks the
 * downloader until it reports done, then marks Done, unsubscribes and calls PostProcess. A
 * resource already Done gets ReInit instead. Pause and Clear both unsubscribe the poll; Pause
 * keeps a finished status, while Clear always returns to None so that a later start runs Init
 * again.
 */
using System;

namespace GameHall
{
    /// <summary>
    /// 可下载资源接口。
    /// </summary>
    public abstract class AbstractDownloadableResources : IDownloadableResources
    {

        protected IDownloader _downloader;//下载器

        protected DownloadableResourcesStatus _status;//状态记录

        protected int _id;
        public int id { get { return _id; } }
        protected string _name;
        public string name { get { return _name; } }

        protected System.Action<string> _finish;
        protected bool _load;

        /// <summary>
        /// True for any status except None and Pause, so Done and Instantiated also count as
        /// started.
        /// </summary>
        public bool started
        {
            get
            {
                if (_status.Equals(DownloadableResourcesStatus.None))
                {
                    return false;
                }
                if (_status.Equals(DownloadableResourcesStatus.Pause))
                {
                    return false;
                }
                return true;
            }
        }
        public bool isDone
        {
            get
            {
                return _status.Equals(DownloadableResourcesStatus.Done);
            }
        }
        public bool instantiated
        {
            get
            {
                return _status.Equals(DownloadableResourcesStatus.Instantiated);
            }
        }
        public bool isPause
        {
            get
            {
                return _status.Equals(DownloadableResourcesStatus.Pause);
            }
        }
        public bool isDownloading
        {
            get
            {
                return _status.Equals(DownloadableResourcesStatus.Downloading);
            }
        }
        /// <summary>
        /// Reports zero until a downloader has been assigned, then defers to its ProgressFloat.
        /// </summary>
        public float progress
        {
            get
            {
                if (_downloader == null)
                {
                    return 0.0f;
                }
                return _downloader.ProgressFloat();
            }
        }

        public AbstractDownloadableResources(int id, string name)
        {
            this._status = DownloadableResourcesStatus.None;//default
            this._downloader = null;//default

            this._id = id;
            this._name = name;
        }
        protected abstract void Init();
        protected abstract void ReInit();
        protected abstract void PostProcess();

        public virtual void StartDownload()
        {
            if (!isDone)
            {
                Init();
                _status = DownloadableResourcesStatus.Downloading;
                // Removed first so that a second call while downloading still polls once per update.
                Main.updateDownloadEvent -= WaitForDownloadFinish;
                Main.updateDownloadEvent += WaitForDownloadFinish;
            }
            else
            {
                ReInit();
            }
        }
        public virtual void StartDownload(Action<string> finish)
        {
            this.StartDownload(finish, true);
        }
        /// <summary>
        /// finish and load are stored before the Done check, so they are replaced even on the
        /// ReInit path; this class itself never reads them.
        /// </summary>
        public virtual void StartDownload(Action<string> finish, bool load)
        {
            this._finish = finish;
            this._load = load;
            if (!isDone)
            {
                Init();
                _status = DownloadableResourcesStatus.Downloading;
                Main.updateDownloadEvent -= WaitForDownloadFinish;
                Main.updateDownloadEvent += WaitForDownloadFinish;
            }
            else
            {
                ReInit();
            }
        }
        private void WaitForDownloadFinish()
        {
            // Dereferences _downloader without a check, so Init must have set it before the first
            // poll.
            if (_downloader.IsDone())
            {
                _status = DownloadableResourcesStatus.Done;//标记状态为Done
                Main.updateDownloadEvent -= WaitForDownloadFinish;//停止检查
                PostProcess();
            }
        }

        public void Pause()
        {
            Main.updateDownloadEvent -= WaitForDownloadFinish;//停止检查
            // Relies on the enum's declared order: only statuses before Done become Pause, so Done
            // and anything after it survive a pause.
            if (_status < DownloadableResourcesStatus.Done)
            {
                _status = DownloadableResourcesStatus.Pause;//停止下载
            }
        }

        public void Resume()
        {
            //do nothing
        }

        public void Clear()
        {
            Main.updateDownloadEvent -= WaitForDownloadFinish;//停止检查
            // Because isDone is now false, the next StartDownload runs Init rather than ReInit.
            _status = DownloadableResourcesStatus.None;//设置为未开始状态
        }
    }
}
