/*
 * One queued resource download with its size, built on AbstractDownloadableResources: Init creates
 * the downloader, and PostProcess unloads it and passes _name to _finish.
 */
using System;
using UnityEngine;


namespace GameHall
{
	public class UpdateAsset : AbstractDownloadableResources
	{
		public string _url;
		public int _version;
		public string _name;
		public int _size;

		public UpdateAsset(int id, string url, int version, string name)
			: base(id, name)
		{
			// Relative URLs get the Entry.getpath prefix, so "/ui/a" becomes getpath followed by
			// "/ui/a"; URLs already containing it are kept as given.
			if (url.Contains(Entry.getpath) == false)
			{
				_url = Entry.getpath + url;
			}
			else
			{
				_url = url;
			}

			_version = version;
			_name = name;
		}

		public UpdateAsset(int id, string url, int version, string name, int size)
			: base(id, name)
		{
			if (url.Contains(Entry.getpath) == false)
			{
				_url = Entry.getpath + url;
			}
			else
			{
				_url = url;
			}

			_version = version;
			_name = name;
			_size = size;
		}

		protected override void Init()
		{
			_downloader = DownloadManager.instance.NewDownload(DownloadManager.Pipe.P0, _name, _url, _version);
		}

		protected override void ReInit()
		{
		}

		protected override void PostProcess()
		{
			_downloader.Unload(true);

			if (_finish != null)
			{
				_finish(_name);
			}
		}
	}
}
