/*
 * Wraps one text download and splits its text into non-empty lines, which GetContent returns.
 */
using System;
using System.Collections.Generic;

namespace GameHall
{
	public class UnityTextAsset
	{
		Downloader<UnityEngine.TextAsset> _textDownloader;

		List<string> _content;

		/// <summary>
		/// The unversioned constructor uses NewDownload; the versioned one uses DownLoadAndCache.
		/// </summary>
		public UnityTextAsset(string sId, string sPath)
		{
            _textDownloader = DownloadManager.instance.NewDownload<UnityEngine.TextAsset>(DownloadManager.Pipe.P0, sId, sPath);
		}

		public UnityTextAsset(string sId, string sPath, int nVersion)
		{
            _textDownloader = DownloadManager.instance.DownLoadAndCache<UnityEngine.TextAsset>(DownloadManager.Pipe.P0, sId, sPath, nVersion);
		}

		private static bool _bIsZip = false;
		public void Load()
		{
			if (_bIsZip)
			{
				LoadZip();
			}
			else
			{
				LoadText();
			}
		}

		/// <summary>
		/// Unlike ConfigManager.Parse, the first line is kept; GetContent returns null until Load
		/// has run.
		/// </summary>
		private void LoadText()
		{
			_content = new List<string>(_textDownloader.Get().text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
		}

		private bool LoadZip()
		{
			return true;
		}

		public List<string> GetContent()
		{
			return _content;
		}

		public bool GetCheckSum(ulong uCheckSum)
		{
			return true;
		}
	}
}
