using System;
using System.Collections.Generic;

namespace GameHall
{
    /// <summary>
    /// Starts downloads and calls back when they are done. Requests on one pipe that pass the same
    /// callback are one batch: the callback runs once, with the name of the last one asked for, when
    /// all of them are done.
    /// </summary>
    public class DownloadManager
    {
        public enum Pipe
        {
            P0,
            P4,
            Singles,
        }

        private class Request
        {
            public Pipe pipe;
            public string name;
            public IDownloader downloader;
            public Action<string> finish;
        }

        private static DownloadManager _instance;

        private readonly List<Request> _waiting = new List<Request>();

        internal readonly List<UnityEngine.WWW> running = new List<UnityEngine.WWW>();

        /// <summary>
        /// Downloads on the network now (not those answered from the cache).
        /// </summary>
        public int curConcurrentDownload;

        public static DownloadManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DownloadManager();
                    Main.updateDownloadEvent += _instance.Poll;
                }
                return _instance;
            }
        }

        public Downloader<T> NewDownload<T>(Pipe pipe, string id, string url) where T : UnityEngine.Object
        {
            return new Downloader<T>(id, url, -1);
        }

        public IDownloader NewDownload(Pipe pipe, string name, string url, int version)
        {
            return new Downloader<UnityEngine.Object>(name, url, version);
        }

        public Downloader<T> DownLoadAndCache<T>(Pipe pipe, string id, string url, int version) where T : UnityEngine.Object
        {
            return new Downloader<T>(id, url, version);
        }

        /// <summary>
        /// Without a version nothing is cached: the file is always fetched anew.
        /// </summary>
        public Downloader<T> DownLoadAndCache<T>(Pipe pipe, string name, string url, Action<string> finish) where T : UnityEngine.Object
        {
            return Watch(pipe, name, new Downloader<T>(name, url, -1), finish);
        }

        /// <summary>
        /// The last flag is the callers' own; every download here is loaded the same way.
        /// </summary>
        public Downloader<T> DownLoadAndCache<T>(Pipe pipe, string name, string url, int version, Action<string> finish, bool load) where T : UnityEngine.Object
        {
            return Watch(pipe, name, new Downloader<T>(name, url, version), finish);
        }

        /// <summary>
        /// A request counts until Poll sees it done, whether or not anything polls its downloader.
        /// </summary>
        internal void Count(UnityEngine.WWW www)
        {
            running.Add(www);
            curConcurrentDownload++;
        }

        internal D Watch<D>(Pipe pipe, string name, D downloader, Action<string> finish) where D : IDownloader
        {
            Request request = new Request();
            request.pipe = pipe;
            request.name = name;
            request.downloader = downloader;
            request.finish = finish;
            _waiting.Add(request);
            return downloader;
        }

        private void Poll()
        {
            curConcurrentDownload -= running.RemoveAll(www => www.isDone);
            foreach (Request request in _waiting.ToArray())
            {
                if (!_waiting.Contains(request))
                {
                    continue;
                }
                List<Request> batch = _waiting.FindAll(r => r == request || (request.finish != null && r.pipe == request.pipe && r.finish == request.finish));
                if (batch.TrueForAll(r => r.downloader.IsDone()))
                {
                    _waiting.RemoveAll(batch.Contains);
                    if (request.finish != null)
                    {
                        request.finish(batch[batch.Count - 1].name);
                    }
                }
            }
        }
    }
}
