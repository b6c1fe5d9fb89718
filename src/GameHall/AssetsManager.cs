/*
 * Runs the hall start-up sequence. When the loading screen is ready, it downloads the config list
 * and sorts its rows into server addresses, a version record, the loading-screen package and
 * config tables, then hands the tables to ConfigManager. Once the tables are in, it queues
 * UpdateAsset items from the UI and audio lists and downloads them one at a time, with each
 * completion starting the next. A per-frame handler on Main.updateEvent drives the progress bar
 * meanwhile. It then loads the alert UI and either shows an update or maintenance prompt or loads
 * audio and sends login. CheckUpdateList and StartUpdate repeat the list-and-queue steps for one
 * game's own config, sharing _updateList, _updateCount and _configDownLoader with the hall path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PeldaVio = JGame;

namespace GameHall
{
	public class AssetsManager
	{
		/// <summary>
		/// One row of a config list: numeric ID, name, URL and integer version, filled from
		/// comma-separated columns in LoadFinish and LoadCurConfig.
		/// </summary>
		public struct Asset
		{
			public uint ID;
			public string url;
			public int version;
			public string name;
		};

		private static AssetsManager _instance;

		private Downloader<TextAsset> _configDownLoader;



		private Dictionary<UILib, UIAsset> _uiAssets;
		//计数
		private int _count;
		private int _total;
		private int _finished;

		/// <summary>
		/// Rows with IDs above 100100000 from the hall list, keyed by ID, with URLs kept as given
		/// and not prefixed by Entry.getpath.
		/// </summary>
		private Dictionary<uint, Asset> _SvrConfig = new Dictionary<uint, Asset>();

		/// <summary>
		/// FIFO of pending downloads; index 0 is the item in flight, and each completion removes it
		/// before starting the next.
		/// </summary>
		private List<UpdateAsset> _updateList = new List<UpdateAsset>();

		private GameObjectDownloader downLoader;
		private LoadingMediator _loading;
		private NguiDownloader _curNguiLoader;

		public AssetsManager()
		{

		}

		public Dictionary<uint, Asset> SvrConfig
		{
			get
			{
				return _SvrConfig;
			}
		}

		public static AssetsManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new AssetsManager();
				}

				return _instance;
			}
		}

		/// <summary>
		/// Unsubscribes itself from initFinish, so it runs once per Loading call. It resets the
		/// version flags and the UI table, then starts the config list download with LoadFinish as
		/// callback. The remove-then-add on updateEvent keeps a repeated call from hooking the
		/// progress handler twice.
		/// </summary>
		public void DownLoadConfig()
		{
			_forceUpdate = false;
			_notifyUpdate = false;
			_isMaintain = false;
			_updateAsset = new Asset();
			_loading.ViewComponent.initFinish -= DownLoadConfig;
			_loading.ViewComponent.Nothing();

			_uiAssets = new Dictionary<UILib, UIAsset>();
			string sLocal = @"configlist";
			string sDownLoad = Entry.getConfigServer + "/config/configlist";
			_configDownLoader = DownloadManager.instance.DownLoadAndCache<TextAsset>(DownloadManager.Pipe.P0, sLocal, sDownLoad, LoadFinish);
			Main.updateEvent -= ConfigListProgress;
			Main.updateEvent += ConfigListProgress;
		}

		/// <summary>
		/// Maps download progress onto the first fifth of the bar and ignores anything under 10%;
		/// for example, 0.5 done shows 0.1. Exceptions are swallowed so the per-frame event keeps
		/// running.
		/// </summary>
		void ConfigListProgress()
		{
			try
			{
				if (_configDownLoader.ProgressFloat() < 0.1f)
				{
					return;
				}
				if (_loading == null)
				{
					return;
				}
				if (_loading.ViewComponent == null)
				{
					return;
				}
				_loading.ViewComponent.SetProgressValue(_configDownLoader.ProgressFloat() * 0.2f);
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Parses the hall list: empty lines are dropped, the first line is discarded, and each
		/// other line is read as ID,name,url,version[,size] and routed by ID. A non-numeric column
		/// throws from Convert, and a repeated table ID throws from Add.
		/// </summary>
		private void LoadFinish(string name)
		{
			Main.updateEvent -= ConfigListProgress;
			_loading.ViewComponent.SetProgressValue(0.2f);
			string text = _configDownLoader.Get().text;
			_configDownLoader.Unload(true);
			List<string> contents = new List<string>(text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
			contents.Remove(contents[0]);

			Dictionary<uint, Asset> AssetsConfig = new Dictionary<uint, Asset>();
			_SvrConfig.Clear();
			_updateList.Clear();
			// ToString is not overridden here, so the key is the type's full name followed by
			// version.
			string VersionCode = PlayerPrefs.GetString(ToString() + "version", "1.0.1");

				foreach (string content in contents)
				{
					string[] values = content.Split(',');
					Asset asset = new Asset();
					asset.ID = Convert.ToUInt32(values[0]);
					asset.name = values[1];
					asset.version = Convert.ToInt32(values[3]);
					// Server entries are only recorded; ConfigAllFinish later reads ID 100100009
					// from this table.
					if (asset.ID > 100100000)
					{
						asset.url = values[2];
						_SvrConfig.Add(asset.ID, asset);
						continue;
					}
					else if (asset.ID == 100100000)
					{

						// The version row: its name is the server's version string, compared
						// segment by segment with the running VERSION_ID. With 1.2.3 running, a
						// server value of 1.3.0 sets _forceUpdate and 1.2.5 sets _notifyUpdate.
						// Strings with different segment counts set neither.
						asset.url = values[2];
						List<string> newValueChain = new List<string>(Entry.instance.VERSION_ID.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries));
						if (asset.name != Entry.instance.VERSION_ID)
						{
							List<string> oldValueChain = new List<string>(asset.name.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries));
							if (oldValueChain.Count == newValueChain.Count)
							{
								if (oldValueChain[0] != newValueChain[0] || oldValueChain[1] != newValueChain[1])
								{
									_updateAsset = asset;
									_forceUpdate = true;
								}
								else if (oldValueChain[2] != newValueChain[2])
								{
									_updateAsset = asset;
									_notifyUpdate = true;
								}
							}


						}

						// This row's version column is the maintenance switch: -1 means none, and
						// any other value makes LoadAudioClip show the maintenance alert.
						if (asset.version == -1)
						{
							_isMaintain = false;
						}
						else
						{
							_isMaintain = true;
						}

						//配置里记录的大版本号和本次运行的大版本号不同修改记录版本号
						if (VersionCode != Entry.instance.VERSION_ID)
						{
							// A change in either of the first two segments since the last run
							// wipes the file cache; for example, a stored 1.0.1 against a running
							// 1.1.0 does so. The stored value is replaced either way.
							List<string> value = new List<string>(VersionCode.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries));

							if (value.Count == newValueChain.Count)
							{
								if (value[0] != newValueChain[0] || value[1] != newValueChain[1])
								{
									CachingMng.CleanFileCache();
								}
							}

							PlayerPrefs.SetString(ToString() + "version", Entry.instance.VERSION_ID);
							PlayerPrefs.Save();

						}

						continue;
					}
					else if (asset.ID == 100000001)//loading.prefab
					{
						// Queued only when its version differs from the saved one, and the new
						// version is saved at queue time. Column 4, the size, is required here.
						asset.url = values[2];
						int size = int.Parse(values[4]);
						string _LastVersion = "LoadingMediatorversion";
						int _savedVersion = PlayerPrefs.GetInt(_LastVersion, -1);
						//save new version
						if (_savedVersion != asset.version)
						{
							PlayerPrefs.SetInt(_LastVersion, asset.version);
							PlayerPrefs.Save();
							UpdateAsset newAsset = new UpdateAsset(0, asset.url, asset.version, asset.name, size);
							_updateList.Add(newAsset);
						}
						continue;
					}


					// Every other row is a config table for ConfigManager and gets the
					// Entry.getpath prefix.
					asset.url = Entry.getpath + values[2];


					AssetsConfig.Add(asset.ID, asset);
				}

			Entry.instance.ConfigInit();
			ConfigManager.instance.Load(AssetsConfig, ConfigAllFinish);
		}

		/// <summary>
		/// Defers DownLoadConfig until the view raises initFinish, because that method and its
		/// callbacks write to the view.
		/// </summary>
		public void Loading()
		{
			GameFacade.Instance.SendNotification("LoadingMediatorshow");
			_loading = GameFacade.Instance.RetrieveMediator("LoadingMediator") as LoadingMediator;

			_loading.ViewComponent.initFinish += DownLoadConfig;
		}

		/// <summary>
		/// Returns null for a lib the UI list did not register; _uiAssets exists only after
		/// DownLoadConfig.
		/// </summary>
		public UIAsset GetUIAsset(UILib lib)
		{
			if (!_uiAssets.ContainsKey(lib))
				return null;

			return _uiAssets[lib];
		}

		/// <summary>
		/// Runs per frame while downloading: shows the head item's progress, or a full bar once the
		/// queue is empty.
		/// </summary>
		private void UpdateProgress()
		{
			if (_updateList.Count > 0)
			{
				_loading.ViewComponent.SetProgressValue(_updateList[0].progress, false);
			}
			else
			{
				_loading.ViewComponent.SetProgressValue(1);
			}
		}
		/// <summary>
		/// Requires SvrConfig to hold ID 100100009, otherwise this throws. UI and audio downloads
		/// are appended after any loading-screen package already queued, and their sizes are
		/// summed.
		/// </summary>
		void ConfigAllFinish()
		{
			PeldaVio.Comm.GameRoomList.InitGameServerIp(Instance.SvrConfig[100100009].url);
			PeldaVio.Comm.SupportClient.SetKValue(ConfigManager.instance.Get(ConfigManager.ConfigLib.spsvr_kval));

			_loading.ViewComponent.SetProgressValue(0.4f);

			int updateSize = GetUpdateResSize(_updateList);
			List<UpdateAsset> _updatelist = InitUIAsset();
			updateSize += GetUpdateResSize(_updatelist);
			_updateList.AddRange(_updatelist);


			_updatelist = AudioClipManager.Instance.Init();
			updateSize += GetUpdateResSize(_updatelist);
			_updateList.AddRange(_updatelist);

			StoreProxy store = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
			store.InitLib();

			TextManager.Instance.Load();
			
			_updateCount = _updateList.Count;
			if (_updateCount > 0)
			{
				if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
				{
					Download_CallBack();
				}
				else
				{
					// Sizes are treated as kilobytes: 3072 gives 3.0 M, above 2.5, so the player
					// chooses exit or update; 2048 gives 2.0 M and downloads without asking.
					float updateMb = updateSize * 1.0f / 1024;
					if (updateMb > 2.5f)
					{
						string updateDialog = "发现新的版本(" + updateMb.ToString("0.0") + "M)立即更新?";
						GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo("获取更新", updateDialog,
						"退出游戏", "更新", ExitGame_CallBack, Download_CallBack, BtnColor.red, BtnColor.green, false));
					}
					else
					{
						Download_CallBack();
					}
				}
			}
			else
			{
				LoadNext();
			}
		}


		private void ExitGame_CallBack()
		{
			PeldaVio.GameHall.XDataMessage.ExitApp();
		}

		/// <summary>
		/// Starts the sequential download, and UpdateCallBack chains the rest. The queue is
		/// non-empty here because ConfigAllFinish checks it.
		/// </summary>
		private void Download_CallBack()
		{
			SetProgress();
			_updateList[0].StartDownload(UpdateCallBack);
			Main.updateEvent -= UpdateProgress;
			Main.updateEvent += UpdateProgress;
		}

		/// <summary>
		/// Drops the finished head and refreshes the counter. It then starts the next item or, when
		/// the queue is empty, unhooks the per-frame progress and moves on.
		/// </summary>
		private void UpdateCallBack(string name)
		{
			_updateList.RemoveAt(0);
			SetProgress();
			if (_updateList.Count == 0)
			{
				Main.updateEvent -= UpdateProgress;
				LoadNext();
			}
			else
			{
				_updateList[0].StartDownload(UpdateCallBack);
			}
		}


		/// <summary>
		/// Shows finished against total; for example, 5 queued with 2 left shows 3 of 5.
		/// </summary>
		void SetProgress()
		{
			_loading.ViewComponent.SetProgress(_updateCount - _updateList.Count, _updateCount);
		}

		/// <summary>
		/// Reads the hall UI list, with rows id,name,path,version,size, and registers every entry.
		/// It returns only those the cache reports as outdated. Add throws on a repeated id, so a
		/// fresh table from DownLoadConfig is needed.
		/// </summary>
		private List<UpdateAsset> InitUIAsset()
		{
			List<UpdateAsset> updatelist = new List<UpdateAsset>();
			List<string> uiList = ConfigManager.instance.Parse(ConfigManager.ConfigLib.uilist);

			foreach (string content in uiList)
			{
				string[] values = content.Split(',');
				uint id = Convert.ToUInt32(values[0]);
				int version = Convert.ToInt32(values[3]);
				int size = Convert.ToInt32(values[4]);
				string path = Entry.getpath + values[2];
				UIAsset uiAsset = new UIAsset(id, values[1], path, version);
				_uiAssets.Add(uiAsset.ID, uiAsset);
				if (CachingMng.nUpdateVersion(uiAsset.Url, uiAsset.Version))  //需要更新版本
				{
					UpdateAsset ret = new UpdateAsset(0, uiAsset.Url, uiAsset.Version, uiAsset.Name, size);
					updatelist.Add(ret);
				}
			}

			return updatelist;
		}

		/// <summary>
		/// Reads a per-game table by key, and its entries overwrite any hall entry with the same id
		/// instead of throwing.
		/// </summary>
		private List<UpdateAsset> InitUIAsset(uint key)
		{
			List<UpdateAsset> updatelist = new List<UpdateAsset>();
			List<string> uiList = ConfigManager.instance.ParseCur(key);

			foreach (string content in uiList)
			{
				string[] values = content.Split(',');
				uint id = Convert.ToUInt32(values[0]);
				int version = Convert.ToInt32(values[3]);
				int size = Convert.ToInt32(values[4]);
				string path = Entry.getpath + values[2];
				UIAsset uiAsset = new UIAsset(id, values[1], path, version);
				if (_uiAssets.ContainsKey(uiAsset.ID))
				{
					_uiAssets[uiAsset.ID] = uiAsset;
				}
				else
				{
					_uiAssets.Add(uiAsset.ID, uiAsset);
				}

				if (CachingMng.nUpdateVersion(uiAsset.Url, uiAsset.Version))  //需要更新版本
				{
					UpdateAsset ret = new UpdateAsset(0, uiAsset.Url, uiAsset.Version, uiAsset.Name, size);
					updatelist.Add(ret);
				}
			}

			return updatelist;
		}

		/// <summary>
		/// LoadAudioClip runs when the alert UI has loaded and removes its own handler, so it fires
		/// once per LoadUI.
		/// </summary>
		private void LoadUI()
		{
			AlertMediator al = GameFacade.Instance.RetrieveMediator("AlertMediator") as AlertMediator;
			al.loadFinishWithName += LoadAudioClip;
			GameFacade.Instance.SendNotification("AlertMediatorload");
		}

		private void LoadNext()
		{
			_loading.ViewComponent.NothingStr();
			LoadUI();
		}

		/// <summary>
		/// Picks one outcome in priority order: forced update, maintenance, optional update, normal
		/// start. Only the last branch goes on to load audio and log in.
		/// </summary>
		private void LoadAudioClip(string name)
		{
			AlertMediator al = GameFacade.Instance.RetrieveMediator("AlertMediator") as AlertMediator;
			al.loadFinishWithName -= LoadAudioClip;
			string url = _updateAsset.url;

			if (_forceUpdate)
			{
				Debug.Log("_forceUpdate update url : " + url);
				PeldaVio.GameHall.XDataMessage.clientMsgEvent.On_MessageBox(1, 0, TextManager.Instance.GetByID("130007"), TextManager.Instance.GetByID("130008"), "2", url);
			}
			else if (_isMaintain)
			{
				GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("130060"), TextManager.Instance.GetByID("130006"), Exit, false));
			}
			else if (_notifyUpdate)
			{
				Debug.Log("_forceUpdate update url : " + url);
				PeldaVio.GameHall.XDataMessage.clientMsgEvent.On_MessageBox(2, 0, TextManager.Instance.GetByID("130036"), TextManager.Instance.GetByID("130030"), "2", url);
			}
			else
			{
				StartLoadingAudioClip();
			}
		}

		private void Exit()
		{
			GameFacade.Instance.SendNotification("exit application");
		}

		public void StartLoadingAudioClip()
		{
			AudioClipManager.Instance.StartLoading(OnLogin);
		}

		/// <summary>
		/// Marks 60% on the bar and hands control to login through the facade.
		/// </summary>
		private void OnLogin(bool val)
		{
			_loading.ViewComponent.SetProgressValue(0.6f);
			GameFacade.Instance.SendNotification("login");
		}


		/// <summary>
		/// Queue length when downloading began; items done equals this minus the items still
		/// queued.
		/// </summary>
		int _updateCount;



		private bool _forceUpdate;
		private bool _notifyUpdate;
		private bool _isMaintain;
		/// <summary>
		/// The version row from LoadFinish; its url is passed to both update prompts.
		/// </summary>
		private Asset _updateAsset;
		/// <summary>
		/// /retrun false 是最新版 true 有更新
		/// </summary>
		private Action<bool, int> _updateCheckFinish;
		/// <summary>
		/// Clears InitComplete, then downloads that game's config list from its own folder. The xz
		/// mahjong type uses the ChangShaMahjong folder.
		/// </summary>
		public void CheckUpdateList(Action<bool, int> updateCheckFinish)
		{
			PeldaVio.GameHall.ClientMessageEvent.InitComplete = false;
			_updateCheckFinish = updateCheckFinish;
			string sLocal = PeldaVio.Comm.GlobalVar.GetGameIdType(PeldaVio.Comm.GlobalVar.GAME_ID).ToString();

			if (PeldaVio.Comm.GlobalVar.GetGameIdType(PeldaVio.Comm.GlobalVar.GAME_ID) == PeldaVio.Comm.GameId_Type.siChuan_xzMahjong)
			{
				sLocal = PeldaVio.Comm.GameId_Type.ChangShaMahjong.ToString();
			}

			string sDownLoad = Entry.getConfigServer + "/" + sLocal + "/config/configlist";
			_configDownLoader = DownloadManager.instance.DownLoadAndCache<TextAsset>(DownloadManager.Pipe.P0, sLocal, sDownLoad, LoadCurConfig);

		}

		/// <summary>
		/// Every row becomes a table, with no routing by ID. Trim strips a trailing carriage
		/// return, and the URL is Entry.getpath, a slash, the name the downloader passes back, then
		/// column 2.
		/// </summary>
		void LoadCurConfig(string gamePath)
		{



			string text = _configDownLoader.Get().text;
			_configDownLoader.Unload(true);
			List<string> contents = new List<string>(text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
			contents.Remove(contents[0]);

			Dictionary<uint, Asset> assets = new Dictionary<uint, Asset>();

			foreach (string line in contents)
			{
				string[] values = line.Trim().Split(',');
				Asset asset = new Asset();
				asset.ID = Convert.ToUInt32(values[0]);
				asset.name = values[1];
				asset.url = Entry.getpath + "/" + gamePath + values[2];
				asset.version = Convert.ToInt32(values[3]);
				assets.Add(asset.ID, asset);
			}

			ConfigManager.instance.LoadCurConfig(assets, CurConfigAllFinish);

		}

		/// <summary>
		/// Builds the queue from the game's music and UI tables, plus models for both mahjong
		/// types; an unlisted type leaves it empty. With downloads pending it reports true and the
		/// size and waits for StartUpdate; otherwise it sets InitComplete and reports false and 0.
		/// </summary>
		void CurConfigAllFinish()
		{
			_updateList.Clear();
			int updateSize = 0;
			List<UpdateAsset> _updatelist = null;

			switch (PeldaVio.Comm.GlobalVar.GetGameIdType(PeldaVio.Comm.GlobalVar.GAME_ID))
			{
				case PeldaVio.Comm.GameId_Type.twoHZZ:
					_updatelist = AudioClipManager.Instance.InitCur((uint)ConfigManager.ShowhandConfigLib.music);
					updateSize += GetUpdateResSize(_updatelist);
					_updateList.AddRange(_updatelist);

					_updatelist = InitUIAsset((uint)ConfigManager.ShowhandConfigLib.uilist);
					updateSize += GetUpdateResSize(_updatelist);
					_updateList.AddRange(_updatelist);

					break;
				case PeldaVio.Comm.GameId_Type.threeZP:
					_updatelist = AudioClipManager.Instance.InitCur((uint)ConfigManager.JinHuaBarConfigLib.music);
					updateSize += GetUpdateResSize(_updatelist);
					_updateList.AddRange(_updatelist);

					_updatelist = InitUIAsset((uint)ConfigManager.JinHuaBarConfigLib.uilist);
					updateSize += GetUpdateResSize(_updatelist);
					_updateList.AddRange(_updatelist);

					break;
				case PeldaVio.Comm.GameId_Type.ChangShaMahjong:
				case PeldaVio.Comm.GameId_Type.siChuan_xzMahjong:
					_updatelist = AudioClipManager.Instance.InitCur((uint)ConfigManager.MahjongConfigLib.music);
					updateSize += GetUpdateResSize(_updatelist);
					_updateList.AddRange(_updatelist);

					_updatelist = InitUIAsset((uint)ConfigManager.MahjongConfigLib.uilist);
					updateSize += GetUpdateResSize(_updatelist);
					_updateList.AddRange(_updatelist);

					_updatelist = ModelManager.Instance.Init();
					updateSize += GetUpdateResSize(_updatelist);
					_updateList.AddRange(_updatelist);

					break;
				case PeldaVio.Comm.GameId_Type.threeDDZ:
					_updatelist = AudioClipManager.Instance.InitCur((uint)ConfigManager.DdzBarConfigLib.music);
					updateSize += GetUpdateResSize(_updatelist);
					_updateList.AddRange(_updatelist);

					_updatelist = InitUIAsset((uint)ConfigManager.DdzBarConfigLib.uilist);
					updateSize += GetUpdateResSize(_updatelist);
					_updateList.AddRange(_updatelist);

					break;
				case PeldaVio.Comm.GameId_Type.fourEqual:
					_updatelist = AudioClipManager.Instance.InitCur((uint)ConfigManager.JzdBarConfigLib.music);
					updateSize += GetUpdateResSize(_updatelist);
					_updateList.AddRange(_updatelist);

					_updatelist = InitUIAsset((uint)ConfigManager.JzdBarConfigLib.uilist);
					updateSize += GetUpdateResSize(_updatelist);
					_updateList.AddRange(_updatelist);

					break;
				default:
					break;
			}



			_updateCount = _updateList.Count;
			if (_updateCount > 0)
			{
				if (_updateCheckFinish != null)
				{
					_updateCheckFinish(true, updateSize);
				}
			}
			else
			{
				PeldaVio.GameHall.ClientMessageEvent.InitComplete = true;
				if (_updateCheckFinish != null)
				{
					_updateCheckFinish(false, updateSize);
				}
			}
		}

		Action _updateFinish;
		Action _curUpdateCallback;
		int GetUpdateResSize(List<UpdateAsset> list)
		{
			int outSize = 0;
			for (int i = 0; i < list.Count; i++)
				outSize += list[i]._size;

			return outSize;
		}

		public void StartUpdate(Action updateFinish)
		{
			StartUpdate(updateFinish, null);
		}

		/// <summary>
		/// With an empty queue nothing starts and updateFinish is not called.
		/// </summary>
		public void StartUpdate(Action updateFinish, Action curUpdateCallBack)
		{
			_updateFinish = updateFinish;
			_curUpdateCallback = curUpdateCallBack;
			if (_updateList.Count > 0)
			{
				_updateList[0].StartDownload(UpdateCurCallBack);
			}

		}

		/// <summary>
		/// curUpdateCallBack fires after every item except the last; the last instead sets
		/// InitComplete and calls updateFinish.
		/// </summary>
		private void UpdateCurCallBack(string name)
		{
			_updateList.RemoveAt(0);
			if (_updateList.Count == 0)
			{
				PeldaVio.GameHall.ClientMessageEvent.InitComplete = true;
				if (_updateFinish != null)
				{
					_updateFinish();
				}
			}
			else
			{
				if (_curUpdateCallback != null)
				{
					_curUpdateCallback();
				}
				_updateList[0].StartDownload(UpdateCurCallBack);
			}
		}


		public int curUpdateIndex
		{
			get
			{
				return _updateCount - _updateList.Count;
			}
		}
		
		public int totalUpdateCount
		{
			get
			{
				return _updateCount;
			}
		}
		
		/// <summary>
		/// Progress of the item in flight, or 1 when nothing is queued.
		/// </summary>
		public float curUpdateProgress
		{
			get
			{
				if (_updateList.Count == 0)
				{
					return 1f;
				}
				return _updateList[0].progress;
			}
		}
	}
}
