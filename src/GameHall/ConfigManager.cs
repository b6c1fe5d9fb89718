/*
 * Downloads config tables packed as asset bundles and keeps their text in memory. Hall tables go
 * through Load and LoadFinish, keyed by ConfigLib, and are read with Get and Parse. Per-game
 * tables go through LoadCurConfig and LoadCurFinish, keyed by raw uint IDs, and are read with
 * GetCur and ParseCur. Each load replaces the previous dictionaries, and both parse methods return
 * the shared _content list, which the next parse replaces.
 */
using System;
using System.Collections.Generic;

namespace GameHall
{
	public class ConfigManager
	{
		public enum ConfigLib : uint
		{
			text		= 100000002,
			uilist		= 100000003,
			music		= 100000004,
			area		= 100000008,
			cz_net_type = 100000010,
			cz_card		= 100000011,

			head_portrait = 100000018,
			game_list = 100000020,
			roomtype_list = 100000022,
			spsvr_kval = 100000026,
			near_shop = 100000027,
		}

		public enum MahjongConfigLib : uint
		{
			uilist = 101000003,
			music = 101000004,
			model = 101000006,
			action = 101000016,

			room_hhmj = 101000017,
			interesting = 101000019,
		}

		public enum JinHuaBarConfigLib : uint
		{
			uilist = 102000003,
			music = 102000004,
			gold = 102000005,
			room_zjh = 102000017,

			interesting = 102000019,
		}

		public enum DdzBarConfigLib : uint
		{
			uilist = 103000003,
			music = 103000004,
			room_ddz = 103000017,

			interesting = 103000019,
		}

		public enum ShowhandConfigLib : uint
		{
			uilist = 104000003,
			music = 104000004,
			gold = 104000005,
			room_sh = 104000017,

			interesting = 104000019,
		}

		public enum JzdBarConfigLib : uint
		{
			uilist = 105000003,
			music = 105000004,

			room_jzd = 105000017,

			interesting = 105000019,
		}


		private Dictionary<ConfigLib, string> _configValue;
		private Dictionary<ConfigLib, Downloader<UnityEngine.TextAsset>> _configLoader;
		private Action _allFinish;
		List<string> _content;
		private static bool _bIsZip = false;

		private ConfigManager()
		{
		}

		private static ConfigManager _instance = null;

		/// <summary>
		/// Only rows whose IDs match a ConfigLib value are downloaded, each named by its ID. With
		/// null or at most one row nothing starts and allFinish is not called.
		/// </summary>
		public void Load(Dictionary<uint, AssetsManager.Asset> assets, Action allFinish)
		{
			_configValue = new Dictionary<ConfigLib, string>();
			_configLoader = new Dictionary<ConfigLib, Downloader<UnityEngine.TextAsset>>();

			_allFinish = allFinish;

			if (assets != null)
			{
				if (assets.Count > 1)
				{
					foreach (ConfigLib lib in Enum.GetValues(typeof(ConfigLib)))
					{
						if (assets.ContainsKey((uint)lib))
						{
							AssetsManager.Asset asset = assets[(uint)lib];

							Downloader<UnityEngine.TextAsset> downloader = DownloadManager.instance.DownLoadAndCache<UnityEngine.TextAsset>(DownloadManager.Pipe.P4, ((uint)lib).ToString(), asset.url, asset.version, LoadFinish, false);
							_configLoader.Add(lib, downloader);
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads the asset named after each member, for example uilist, from that member's bundle
		/// and stores its text. Only the text loader is unloaded, so ConfigLib.text must have been
		/// downloaded or the indexer throws.
		/// </summary>
		void LoadFinish(string name)
		{
			foreach (ConfigLib lib in Enum.GetValues(typeof(ConfigLib)))
			{
				if (_configLoader.ContainsKey(lib))
				{ 
					UnityEngine.TextAsset textasset = _configLoader[lib].assetBundle.LoadAsset(lib.ToString()) as UnityEngine.TextAsset;
					string value = textasset.text;
					_configValue.Add(lib, value);

				}
			}
			_configLoader[ConfigLib.text].Unload(true);
			_configLoader.Clear();

			if (_allFinish != null)
				_allFinish();
		}

		public static ConfigManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ConfigManager();
				}

				return _instance;
			}
		}

		#region public interFace
		/// <summary>
		/// Throws KeyNotFoundException for a table that was not loaded.
		/// </summary>
		public string Get(ConfigLib config)
		{
			return _configValue[config];
		}

		public List<string> Parse(ConfigLib config)
		{
			if(_bIsZip)
			{
				ParseZip(config);
			}
			else
			{
				ParseText(config);
			}
			
			return _content;
		}

		/// <summary>
		/// Drops the first line; a table with no non-empty lines throws at _content[0].
		/// </summary>
		private void ParseText(ConfigLib config)
		{
			_content = new List<string>(_configValue[config].Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
			_content.Remove(_content[0]);
		}

		private bool ParseZip(ConfigLib config)
		{
			return true;
		}

		#endregion

		private Dictionary<uint, string> _curConfigValue;
		private Dictionary<uint, Downloader<UnityEngine.TextAsset>> _curConfigLoader;
		private List<string> _curConfigNameList;

		private Action _curAllFinish;
		/// <summary>
		/// An empty dictionary calls allFinish at once, but null returns without calling it.
		/// </summary>
		public void LoadCurConfig(Dictionary<uint, AssetsManager.Asset> assets, Action allFinish)
		{
			_curConfigValue = new Dictionary<uint, string>();
			_curConfigLoader = new Dictionary<uint, Downloader<UnityEngine.TextAsset>>();
			_curConfigNameList = new List<string>();

			_curAllFinish = allFinish;
			if (assets == null)
				return;

			if (assets.Count > 0)
			{
				foreach (KeyValuePair<uint, AssetsManager.Asset> kv in assets)
				{
					AssetsManager.Asset asset = kv.Value;
					Downloader<UnityEngine.TextAsset> downloader = DownloadManager.instance.DownLoadAndCache<UnityEngine.TextAsset>(DownloadManager.Pipe.Singles, kv.Key.ToString(), asset.url, asset.version, LoadCurFinish, false);
					_curConfigLoader.Add(kv.Key, downloader);
				}
			}
			else
			{
				if(_curAllFinish!=null)
				   _curAllFinish();
			}
		}

		/// <summary>
		/// All per-game tables are read from the bundle of the loader whose key arrived, so that
		/// bundle must hold every table. Any exception is logged as a warning, and _curAllFinish is
		/// then not called.
		/// </summary>
		private void LoadCurFinish(string key)
		{
			// A non-numeric key leaves keyId at 0, so the lookup below throws and the catch logs
			// it.
			uint keyId=0;

			uint.TryParse(key, out keyId);

			try
			{
				foreach (uint _key in _curConfigLoader.Keys)
				{
					// Each table's asset name in the bundle is its numeric key as text, for
					// example 101000003.
					UnityEngine.TextAsset textasset = _curConfigLoader[keyId].assetBundle.LoadAsset(_key.ToString()) as UnityEngine.TextAsset;
					string value = textasset.text;
					_curConfigValue.Add(_key, value);

				}
				_curConfigLoader[keyId].Unload(true);

				_curConfigLoader.Clear();

				if (_curAllFinish != null)
					_curAllFinish();

			}
			catch (Exception e)
			{
				Error.instance.Warning(e.ToString());
			}
		}

		public string GetCur(uint key)
		{
			return _curConfigValue[key];
		}

		/// <summary>
		/// Works like Parse for a per-game table: the first line is dropped and the shared list is
		/// returned.
		/// </summary>
		public List<string> ParseCur(uint key)
		{
			_content = new List<string>(_curConfigValue[key].Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
			_content.Remove(_content[0]);
			return _content;

		}
	}
}
