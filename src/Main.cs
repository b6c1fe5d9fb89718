/*
 * A single scene object that starts and ends the game facade, fans Unity's frame callbacks out to
 * static events that other code subscribes to, and bridges to the Android activity in both
 * directions. Update and LateUpdate raise the update events unless StopUpdate or an application
 * pause has set _bStopUpdate. The message pump and the download event keep running while it is
 * set, and OnGUI raises the GUI and key events. OnApplicationPause freezes time when the app goes
 * to the background; on return, ExecDateDiff measures the gap, which decides between a re-login
 * notification and a reconnect or recovery check. Java calls go through the current UnityPlayer
 * activity and return fixed defaults on other platforms, while the string callbacks forward
 * results to facade notifications or proxies. InitCatchCrash hooks OnLog into Unity's log stream,
 * which formats and de-duplicates errors and hands them off for upload, and uploadBug posts a log
 * file to the log server.
 */
using UnityEngine;
using System.Collections;

public class Main:MonoBehaviour
{

    private const string StartUpKey = "startup";

    /// <summary>
    /// Seconds of touch inactivity, measured on Time.time. After this many idle seconds LateUpdate
    /// releases the keep-screen request, and the next touch after that renews it.
    /// </summary>
    const int CHECKTIME = 180;

    /// <summary>
    /// Set by StopUpdate, which OnApplicationPause also calls. While true, Update returns after the
    /// message pump and download event, and LateUpdate returns at once, but OnGUI still runs.
    /// </summary>
    protected bool _bStopUpdate;
    /// <summary>
    /// Holds the most recent instance to run Awake; read through instance.
    /// </summary>
    private static Main _singleton;

    /// <summary>
    /// i_Frames counts frames and is reset to zero whenever more than f_UpdateInterval (0.5)
    /// seconds of real time have passed since f_LastInterval.
    /// </summary>
    private float f_LastInterval = 0f;

    private int i_Frames = 0;

    private float f_UpdateInterval = 0.5f;

    /// <summary>
    /// Wall-clock time taken in Awake and on each pause; on resume, the gap from it to now is the
    /// time spent in the background.
    /// </summary>
    System.DateTime preTime;

    /// <summary>
    /// Set when a resume after a long absence finds client messaging not yet initialized; Update
    /// then sends the re-login notification once initialization completes, and clears the flag.
    /// </summary>
    bool isDelayStartUp = false;

    /// <summary>
    /// Upload endpoint for uploadBug, read from GameHall.Entry when the class is first initialized.
    /// </summary>
    private static string HOST = GameHall.Entry.logServer;
    /// <summary>
    /// Timestamp from getcurrentTime, refreshed by each unfiltered log in OnLog and by uploadBug,
    /// and written into the UploadLogs header.
    /// </summary>
    private static string currentTime = string.Empty;
    /// <summary>
    /// Message and stack trace of the last error handled by OnLog, used to drop an identical error
    /// that follows right after it.
    /// </summary>
    private static string _lastMessage = string.Empty;
    private static string _lastStacktrace = string.Empty;
    public delegate void AnyKey(Vector3 position);
    /// <summary>
    /// Raised from LateUpdate with the screen position of each touch that has not ended or been
    /// cancelled, so a held finger fires it on every running frame.
    /// </summary>
    public event AnyKey onPressDown;
    public event AnyKey onPressUp;
    public delegate void TickHandler(object sender, System.EventArgs e);
    /// <summary>
    /// Raised from Update with this component as sender and a null EventArgs.
    /// </summary>
    public event TickHandler Tick;
    /// <summary>
    /// Each static event below is private behind a public add/remove wrapper, so outside code can
    /// only subscribe or unsubscribe while this class alone raises it. Being static, subscriptions
    /// outlive any one instance and stay until removed.
    /// </summary>
    private static event System.Action _updateEvent;
    public static event System.Action updateEvent
    {
        add
        {
            _updateEvent += value;
        }
        remove
        {
            _updateEvent -= value;
        }
    }

    private static event System.Action _updateEvent_GUIDE;
    public static event System.Action updateEvent_GUIDE
    {
        add
        {
            _updateEvent_GUIDE += value;
        }
        remove
        {
            _updateEvent_GUIDE -= value;
        }
    }

    /// <summary>
    /// Raised every Update before the stop check, so its handlers keep running while the game is
    /// paused.
    /// </summary>
    private static event System.Action _updateDownloadEvent;
    public static event System.Action updateDownloadEvent
    {
        add
        {
            _updateDownloadEvent += value;
        }
        remove
        {
            _updateDownloadEvent -= value;
        }
    }

    /// <summary>
    /// Raised in LateUpdate inside a try block. An exception from one handler skips the handlers
    /// after it, but it is logged as a warning rather than stopping the touch handling that
    /// follows.
    /// </summary>
    private static event System.Action _lateUpdateEvent;
    public static event System.Action lateUpdateEvent
    {
        add
        {
            _lateUpdateEvent += value;
        }
        remove
        {
            _lateUpdateEvent -= value;
        }
    }

    private static event System.Action _lateUpdateEvent_GUIDE;
    public static event System.Action lateUpdateEvent_GUIDE
    {
        add
        {
            _lateUpdateEvent_GUIDE += value;
        }
        remove
        {
            _lateUpdateEvent_GUIDE -= value;
        }
    }

    /// <summary>
    /// The pre-GUI, GUI and post-GUI events are raised in that order on every OnGUI call, which
    /// Unity may make several times per frame.
    /// </summary>
    private static event System.Action _preGUIEvent;
    public static event System.Action preGUIEvent
    {
        add
        {
            _preGUIEvent += value;
        }
        remove
        {
            _preGUIEvent -= value;
        }
    }

    private static event System.Action _guiEvent;
    public static event System.Action guiEvent
    {
        add
        {
            _guiEvent += value;
        }
        remove
        {
            _guiEvent -= value;
        }
    }

    private static event System.Action _postGUIEvent;
    public static event System.Action postGUIEvent
    {
        add
        {
            _postGUIEvent += value;
        }
        remove
        {
            _postGUIEvent -= value;
        }
    }

    /// <summary>
    /// Raised from OnGUI only when the current GUI event is a key release; key presses go to
    /// keyDownEvent.
    /// </summary>
    private static event System.Action _keyUpEvent;
    public static event System.Action keyUpEvent
    {
        add
        {
            _keyUpEvent += value;
        }
        remove
        {
            _keyUpEvent -= value;
        }
    }

    private static event System.Action _keyDownEvent;
    public static event System.Action keyDownEvent
    {
        add
        {
            _keyDownEvent += value;
        }
        remove
        {
            _keyDownEvent -= value;
        }
    }

    /// <summary>
    /// Returns null until some instance has run Awake.
    /// </summary>
    public static Main instance
    {
        get
        {
            return _singleton;
        }
    }

    /// <summary>
    /// Only a true value lets SetGameSoundState(false) mute audio; SetGameSoundState(true) sets it
    /// back to false.
    /// </summary>
    public bool IsMinWindow
    {
        get { return isMinWindow; }
        set { isMinWindow = value; }
    }

    public GameObject common;

    public UICamera uiCamera;

    public Transform scene;

    public bool isServerOn;

    /// <summary>
    /// 用于显示一些常用的提示，可以来回逆寻找进行初始化
    /// </summary>
    public GameObject deaufltAlert = null;

    /// <summary>
    /// Time.time of the last touch or SetKeepScreen call, from which LateUpdate measures the
    /// CHECKTIME idle window. Time.time stops while timeScale is 0, so paused time does not count.
    /// </summary>
    private float currentOpeatorTime;

    bool isMinWindow = false;

    /// <summary>
    /// 唤醒，退出游戏
    /// </summary>
    bool isAwakeExitGame = false;

    void Awake()
    {
        // Registers this instance as the singleton and takes the first reference time for the
        // background-gap check.
        _singleton = this;
        preTime = System.DateTime.Now;

    }

    /// <summary>
    /// 游戏退出之前的GameFacade释放
    /// </summary>
    private void OnApplicationQuit()
    {
        // Shuts the game facade down, pairing with the Startup call in Start.
        GameHall.GameFacade.Instance.End();
    }

    private void Start()
    {
        // The facade is started before anything else; then the frame counter is reset and updates
        // are allowed to run.
        GameHall.GameFacade.Instance.Startup();
        f_LastInterval = Time.realtimeSinceStartup;
        i_Frames = 0;
        _bStopUpdate = false;

        //初始化 defaltAlert
        if (this.deaufltAlert == null)
        {
            // When no alert object is assigned in the inspector, the prefab is loaded from
            // Resources and instantiated under this object at zero local position and unit scale.
            // It is left inactive.
            UnityEngine.Object _tip = Resources.Load<GameObject>("alettdeaulft/defaultAlert");

            deaufltAlert = (GameObject)Instantiate(_tip);

            deaufltAlert.transform.parent = this.gameObject.transform;

            deaufltAlert.transform.localPosition = Vector3.zero;

            deaufltAlert.transform.localScale = Vector3.one;

            deaufltAlert.SetActive(false);
        }

        ShowLocation();

        // Asks the Android activity to keep the screen on and starts the idle timer that
        // LateUpdate checks.
        SetKeepScreen();

    }

    /// <summary>
    /// 通知音乐是否播放,true 表示游戏恢复正常，恢复音量；false 且窗口最小化时设置所有音量为0
    /// </summary>
    public void SetGameSoundState(bool flag)
    {
        // True restores the saved background and effect volumes, defaulting to 1 when a key was
        // never saved, and clears the minimized flag. False mutes both only when IsMinWindow was
        // set; otherwise it changes nothing.
        if (flag)
        {
            isMinWindow = false;
            GameHall.AudioClipManager.Instance.SetBKSoundVal(PlayerPrefs.GetFloat("SetVoiceMediatorbg", 1));
            GameHall.AudioClipManager.Instance.SetSoundVal(PlayerPrefs.GetFloat("SetVoiceMediatoreffect", 1));
        }
        else
        {
            if (isMinWindow)
            {
                GameHall.AudioClipManager.Instance.SetBKSoundVal(0);
                GameHall.AudioClipManager.Instance.SetSoundVal(0);
            }
        }
    }

    public void StartAudio()
    {
        // The same restore as SetGameSoundState(true), but the minimized flag is left alone.
        GameHall.AudioClipManager.Instance.SetBKSoundVal(PlayerPrefs.GetFloat("SetVoiceMediatorbg", 1));
        GameHall.AudioClipManager.Instance.SetSoundVal(PlayerPrefs.GetFloat("SetVoiceMediatoreffect", 1));
    }

    public void StopAudio()
    {
        // Mutes both channels without touching the saved PlayerPrefs values, so StartAudio can
        // restore them later.
        GameHall.AudioClipManager.Instance.SetBKSoundVal(0);
        GameHall.AudioClipManager.Instance.SetSoundVal(0);
    }

    /// <summary>
    /// 获取位置信息
    /// </summary>
    private void ShowLocation()
    {
        string[] user_position = JGame.Comm.MyTableInfo.user_position;//获取位置信息
    }

    public void getPhotoPathFormAndroid(string str)
    {
        GameHall.GameFacade.Instance.SendNotification("QAMediatorUPLOADTEXRURE", "file://" + Application.persistentDataPath + "/" + str);
    }

    public void TtTt()
    {

    }

    float timeInterval;
    /// <summary>
    /// Seconds between preTime and the latest measurement taken in OnApplicationPause or
    /// CheckIntervalTime.
    /// </summary>
    public float TimeInterval
    {
        get { return timeInterval; }
        set { timeInterval = value; }
    }

    private uint _maxMemory;


    // Update is called once per frame
    void Update()
    {
        // The message pump and frame counter run every frame, even while updates are stopped.
        JGame.GameHall.XDataMessage.UpdateMessage();
        ++i_Frames;

        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;
        }

        //下载列表不适合停止
        if (_updateDownloadEvent != null)
        {
            _updateDownloadEvent();
        }


        if (this._bStopUpdate == true)
        {
            return;
        }

        if (Tick != null)
        {
            Tick(this, null);
        }

        if (_updateEvent != null)
        {
            _updateEvent();
        }

        // Checked only while not stopped, so a notification deferred by OnApplicationPause goes
        // out on the first running frame after client initialization completes.
        if (isDelayStartUp && JGame.GameHall.ClientMessageEvent.InitComplete)
        {
            isDelayStartUp = false;
            GameHall.GameFacade.Instance.SendNotification("gameingbacklogin");
        }

    }

    private void LateUpdate()
    {

        if (this._bStopUpdate)
        {
            return;
        }

        try
        {
            if (_lateUpdateEvent != null)
            {
                _lateUpdateEvent();
            }
        }
        catch (System.Exception e)
        {
            GameHall.Error.instance.Warning(e.ToString());
        }

        // Any touch counts as activity. If the idle window had already passed, the keep-screen
        // request is renewed before the timer restarts.
        if (Input.touchCount > 0)
        {

            if ((Time.time - currentOpeatorTime) > CHECKTIME)
            {
                KeepScreen();
            }
            isCheckKeepScreen = true;
            currentOpeatorTime = Time.time;

            foreach (Touch touch in Input.touches)
            {
                if (touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended)
                {
                    if (onPressDown != null)
                    {
                        onPressDown(touch.position);
                    }
                }
            }

        }

        // After CHECKTIME seconds with no touch, the keep-screen request is cleared once, and the
        // flag stops it repeating until the next touch or SetKeepScreen call. With the last touch
        // at Time.time 100, the clear happens on the first running LateUpdate after 280.
        if (isCheckKeepScreen && (Time.time - currentOpeatorTime) > CHECKTIME)
        {

            ClearKeepScreen();
            isCheckKeepScreen = false;
        }

    }

    void OnDealDelayCzOrder(char re, string msg)
    {
    }

    void OnGUI()
    {

        if (_preGUIEvent != null)
        {
            _preGUIEvent();
        }

        if (_guiEvent != null)
        {
            _guiEvent();
        }

        if (_postGUIEvent != null)
        {
            _postGUIEvent();
        }

        // Key events are dispatched after the three GUI events, and only for the event type Unity
        // is currently processing.
        switch (Event.current.type)
        {
            case EventType.KeyDown:
                {
                    if (_keyDownEvent != null)
                    {
                        _keyDownEvent();
                    }
                }
                break;
            case EventType.KeyUp:
                {
                    if (_keyUpEvent != null)
                    {
                        _keyUpEvent();
                    }
                    break;
                }
        }

    }

    private bool isCheckKeepScreen = false;

    private bool isStopCheck = false;

    /// <summary>
    /// 暂停游戏逻辑的代码执行
    /// </summary>
    public void StopUpdate(bool val)
    {
        _bStopUpdate = val;
    }

    public void SetTimeOutCheckState(bool flag)
    {
        // Passing true also stops any running timer and makes StartTimeOutCheck do nothing until
        // false is passed; false does not restart the timer.
        isStopCheck = flag;

        if (isStopCheck)
        {
            StopTimeOutCheck();
        }

    }

    /// <summary>
    /// 开启超时检测
    /// </summary>
    public void StartTimeOutCheck()
    {

        if (isStopCheck)
        {
            return;
        }
        // Stopping by name first keeps a single timer alive, so each call restarts the 30-second
        // countdown. String-based StopCoroutine only reaches coroutines started by name, which is
        // why both calls use the string.
        StopCoroutine("StartTimer");
        StartCoroutine("StartTimer");

    }

    public void StopTimeOutCheck()
    {
        StopCoroutine("StartTimer");
    }

    IEnumerator StartTimer()
    {

        // WaitForSeconds uses scaled time, so the wait does not advance while OnApplicationPause
        // holds timeScale at 0.
        yield return new WaitForSeconds(30);
        // With no download in progress, the re-login notification is sent. Otherwise a new timer
        // is started by name, so the check repeats every 30 seconds until downloads reach zero,
        // and StopTimeOutCheck can still cancel it.
        if (GameHall.DownloadManager.instance.curConcurrentDownload == 0)
        {
            GameHall.GameFacade.Instance.SendNotification("gameingbacklogin");
        }
        else
        {
            StartCoroutine("StartTimer");
        }
    }

    private void OnApplicationFocus(bool val)
    {
    }


    private void OnApplicationPause(bool val)
    {
        // Going to the background stamps the time, releases keep-screen and freezes game time;
        // returning restores both. Update and LateUpdate are then stopped or resumed to match.
        if (val)
        {
            preTime = System.DateTime.Now;//进入后台获取一个时间
            ClearKeepScreen();
            Time.timeScale = 0;
        }
        else
        {
            SetKeepScreen();
            Time.timeScale = 1;
        }
        instance.StopUpdate(val);
        // When pausing, preTime was just set, so the gap is about zero; on resume it is the time
        // spent away. For example, 1900 seconds is 31.7 minutes, more than 30, so the long-absence
        // path runs.
        timeInterval = ExecDateDiff(preTime, System.DateTime.Now);
        if (timeInterval / 60 > 30)
        {//检测连接
            // The re-login notification is sent now if client messaging is ready, or deferred to
            // Update through isDelayStartUp. Either way, the room handling below is skipped.
            if (JGame.GameHall.ClientMessageEvent.InitComplete)
            {
                GameHall.GameFacade.Instance.SendNotification("gameingbacklogin");
            }
            else
            {
                isDelayStartUp = true;
            }

            return;
        }

        JGame.Comm.GameRoom gr = JGame.Comm.GameClient.GetCurGameRoom();
        // The client is told of the background change only when in a game room, with a scene
        // assigned and the table scene initialized. On resume it then checks the connection,
        // unless the game proxy reports IsShareProc.
        if (gr != null && scene != null && JGame.GameHall.TableMessageEvent.InitSceneComplete)
        {
            JGame.Comm.GameClient.SetToBackGround(val);
            if (!val)
            {
                Common.GameProxy _gamePropxy = GameHall.GameFacade.Instance.RetrieveProxy("GameProxy") as Common.GameProxy;
                if (!_gamePropxy.IsShareProc)
                {
                    CheckIntervalTime();
                }
            }
        }
    }

    /// <summary>
    /// 计算间隔的时间单位秒
    /// </summary>
    /// <param name="dateBegin"></param>
    /// <param name="dateEnd"></param>
    /// <returns></returns>
    public float ExecDateDiff(System.DateTime dateBegin, System.DateTime dateEnd)
    {
        // Duration makes the result non-negative, so argument order does not matter: 10:00:00 and
        // 10:00:45 give 45 either way. The seconds are narrowed from double to float.
        System.TimeSpan ts1 = new System.TimeSpan(dateBegin.Ticks);
        System.TimeSpan ts2 = new System.TimeSpan(dateEnd.Ticks);
        System.TimeSpan ts3 = ts1.Subtract(ts2).Duration();
        return System.Convert.ToSingle(ts3.TotalSeconds);
    }

    void CheckIntervalTime()
    {

        // Refreshes timeInterval; the branch below depends only on the connection state.
        timeInterval = ExecDateDiff(preTime, System.DateTime.Now);

        // A live connection asks the table message handler, when present, to recover the game. A
        // lost one reconnects unless the client reports the bank table state.
        if (JGame.Comm.GameClient.IsConnectionOk())
        {
            if (JGame.GameHall.XDataMessage.tblMessageEvent != null)
            {
                JGame.GameHall.XDataMessage.tblMessageEvent.CheckRecoveryGame();
            } 
        }
        else
        {
            if (!JGame.Comm.GameClient.IsBankTableState())
            {
                ReConnection();
            }
        } 

    }

    void ReConnection()
    {
        // Nothing is done without a user name, and only when a scene is assigned.
        if (JGame.GameHall.TableMessageEvent.g_client.GetMyUserName() == null)
        {
            return;
        }

        if (scene != null)
        {
            // Both message handlers are reinitialized first; then the client handler's
            // connection-closed path runs with argument 1.
            JGame.GameHall.ClientMessageEvent.InitMessage();
            JGame.GameHall.TableMessageEvent.InitMessage();
            JGame.GameHall.ClientMessageEvent _cme = JGame.GameHall.XDataMessage.GetClientMessageEvent();
            _cme.On_ConnectClose(1);
        }
    }

    //android 回调 C# 获取qq登录返回信息
    public void getQQLoginInfoForAndroid(string msg)
    {
        // Releases the mask and loading indicator under the same key that WechatLoginResult uses,
        // then forwards the raw login result.
        GameHall.UIMask.Instance.UnLock("AccountMediatorTecent");
        GameHall.UILoading.Instance.Hide("AccountMediatorTecent");
        GameHall.GameFacade.Instance.SendNotification("use tecent qq to login", msg);
    }

    /// <summary>
    /// unity接收扫描二维码
    /// </summary>
    /// <param name="message"></param>
    public void GetScanerMessage(string message)
    {
        // Restarts the timeout countdown and releases the scanner's mask, loading indicator and
        // input lock before looking at the result.
        StartTimeOutCheck();

        GameHall.UIMask.Instance.UnLock("open android scaner");
        GameHall.UILoading.Instance.Hide("open android scaner");

        GameHall.InputMng.instance.Start("open android scaner");

        //消息处理
        if (message != "-")
        {
            // The values -, -1 and -2 end here with nothing passed on; any other string is handed
            // to the mall proxy.
            if (message == "-1" || message == "-2")
            {
                return;
            }
            GameHall.MallProxy _flikPropyList = GameHall.GameFacade.Instance.RetrieveProxy("MallProxy") as GameHall.MallProxy;

            _flikPropyList.FlickInitData(message);
        }

    }

    /// <summary>
    /// 返回银联支付之后的结果信息
    /// </summary>
    /// <param name="result"></param>
    public void GetUpmoPayResult(string result)
    {

        // The loading UI is closed first, so it goes away even for the - result, which skips the
        // store proxy.
        GameHall.GameFacade.Instance.SendNotification("set opensdk loding", new GameHall.StoreLoadingUi(false, "StoreMediatorUpmpPaysdk", 30));

        if (result != "-")
        {
            GameHall.StoreProxy _storePropy = GameHall.GameFacade.Instance.RetrieveProxy("StoreProxy") as GameHall.StoreProxy;

            _storePropy.SuportToAddForUpmpPay(result);
        }
    }

    public static void PrintNGUIdebug(string info)
    {

    }

    public void PrintNGUIdebugForAndroid(string info)
    {

    }


    public void PrintDebugMsgLog(string info)
    {
    }

    public void Android_Cz_Alipay(string order)
    {

        // As in GetUpmoPayResult, the loader is closed before the - check, and any other value is
        // passed to the store as the order.
        GameHall.GameFacade.Instance.SendNotification("set opensdk loding", new GameHall.StoreLoadingUi(false, "StoreMediatorAlipaysdk", 30));

        if (order != "-")
        {
            GameHall.StoreProxy _storePropy = GameHall.GameFacade.Instance.RetrieveProxy("StoreProxy") as GameHall.StoreProxy;

            _storePropy.Cz_Alipay_RequestAdd(order);

        }

    }

    public void SetKeepScreen()
    {
        KeepScreen();
        isCheckKeepScreen = true;
        currentOpeatorTime = Time.time;
    }

    public void KeepScreen()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Every Android call in this class goes through the current UnityPlayer activity and
            // invokes a Java method by name; on other platforms this does nothing.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//得到UnityPlayer 类对象
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("KeepScreen", new object[0]);
        }
    }

    public void ClearKeepScreen()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//得到UnityPlayer 类对象
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ClearKeepScreen", new object[0]);
        }
    }

    public float GetCurrentBattery()
    {
        // Returns 0 on platforms other than Android.
        float battery = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//得到UnityPlayer 类对象
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            battery = jo.Call<float>("GetCurCharge");
        }

        return battery;
    }

    public static void printInAndroid(string info)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//得到UnityPlayer 类对象
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Unity_printDebug", new object[] { info });
        }
    }

    public void WxPayResult(string msg)
    {
        // Follows the same pattern as the other payment callbacks: the loader is closed, then the
        // result is passed on unless it is -.
        GameHall.GameFacade.Instance.SendNotification("set opensdk loding", new GameHall.StoreLoadingUi(false, "StoreProxy", 30));
        GameHall.StoreProxy _storePropy = GameHall.GameFacade.Instance.RetrieveProxy("StoreProxy") as GameHall.StoreProxy;
        if (msg != "-")
        {
            _storePropy.GetWxPayResult(msg);
        }
    }

    public void GetXqtPayResult(string msg)
    {
        // Identical to WxPayResult except for the store method that receives the result.
        GameHall.GameFacade.Instance.SendNotification("set opensdk loding", new GameHall.StoreLoadingUi(false, "StoreProxy", 30));
        GameHall.StoreProxy _storePropy = GameHall.GameFacade.Instance.RetrieveProxy("StoreProxy") as GameHall.StoreProxy;
        if (msg != "-")
        {
            _storePropy.GetXqtPayResult(msg);
        }
    }

    public void WxShareResult(string msg)
    {

        GameHall.UIMask.Instance.UnLock("wechat share");
        GameHall.UILoading.Instance.Hide("wechat share");
        // Null or empty results only release the mask and loading indicator.
        if (!string.IsNullOrEmpty(msg))
        {
            GameHall.GameFacade.Instance.SendNotification("open wechat share result", msg);
        }
    }

    public void WechatLoginResult(string msg)
    {
        GameHall.UIMask.Instance.UnLock("AccountMediatorTecent");
        GameHall.UILoading.Instance.Hide("AccountMediatorTecent");
        if (!string.IsNullOrEmpty(msg))
        {
            GameHall.GameFacade.Instance.SendNotification("wechatlogin", msg);
        }
    }

    public void GetDeviceBattery(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            // Parsed with the invariant culture, so a value like 0.85 reads the same under any
            // device locale; a malformed string throws FormatException.
            GameHall.GameFacade.Instance.SendNotification("getandroidbattery", float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public bool IsSuportSendToWechat()
    {
        bool res = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//得到UnityPlayer 类对象
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            res = jo.Call<bool>("IsSuportSendToWx");
        }
        else
        {

            // Off Android this reports true, unlike IsInstallWechat, IsSuportWxPay and
            // IsSuportQQlogin, which report false.
            res = true;
        }
        return res;
    }
    public void StartLocation()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//得到UnityPlayer 类对象
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("InitGdLocation");
        }
    }

    public bool IsInstallWechat()
    {
        bool res = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//得到UnityPlayer 类对象
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            res = jo.Call<bool>("IsIntallWx");
        }

        return res;
    }

    public bool IsSuportWxPay()
    {
        bool res = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//得到UnityPlayer 类对象
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            res = jo.Call<bool>("IsSuportWxPay");
        }
        return res;
    }

    public bool IsSuportQQlogin()
    {
        bool res = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//得到UnityPlayer 类对象
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            res = jo.Call<bool>("IsSuportQQlogin");
        }
        return res;
    }

    public bool IsConnectWifi()
    {
        // Defaults to true off Android, so other platforms behave as if on Wi-Fi.
        bool res = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            res = jo.Call<bool>("IsWifiConnected");
        }
        return res;
    }

    // 获取sd卡1的可用空间大小 单位G
    public float GetSdCard1AvailableSize()
    {
        // Both SD card queries return 0 off Android.
        float available = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//得到UnityPlayer 类对象
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            available = jo.Call<float>("GetSdCard1AvailableSize");
        }
        return available;
    }

    // 获取sd卡2的可用空间大小 单位G
    public float GetSdCard2AvailableSize()
    {
        float available = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//得到UnityPlayer 类对象
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            available = jo.Call<float>("GetSdCard2AvailableSize");
        }
        return available;
    }

    public void AnimationSample(Animation am, string name, float currenttime = 0)
    {
        try
        {
            // Moves the clip to the given time, samples one pose and disables the clip again, so
            // the object is posed without the animation playing on. Any exception, such as one
            // from an unknown clip name, is swallowed.
            am[name].time = currenttime;
            am[name].enabled = true;
            am.Sample();
            am[name].enabled = false;
        }
        catch { }
    }

    public void StartLogService()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//得到UnityPlayer 类对象
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("StartLogService");
        }
    }

    public void SaveImageResult(string result)
    {
        // The settlement effect is resumed whatever the result. A result containing true anywhere
        // picks text 240101; any other result picks 240105.
        GameHall.GameFacade.Instance.SendNotification("SettlementMediatorcontinue cur effect");
        if (result.Contains("true"))
        {
            GameHall.GameFacade.Instance.SendNotification("deal auto tween alert", new GameHall.AlertTweenInfo(GameHall.TextManager.Instance.GetByID("240101"), 3, GameHall.MsgType.Nomal));
        }
        else
        {
            GameHall.GameFacade.Instance.SendNotification("deal auto tween alert", new GameHall.AlertTweenInfo(GameHall.TextManager.Instance.GetByID("240105"), 3, GameHall.MsgType.Nomal));
        }
    }



    public void SetSceenLandscape()
    {

        // Portrait orientations are turned off and both landscape sides on, so AutoRotation can
        // only switch between the two landscape orientations.
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    IEnumerator SetAutoRotation()
    {
        // Applies the landscape auto-rotation after a 0.02-second scaled-time delay.
        yield return new WaitForSeconds(0.02f);
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    public void GetBdLocation(string locationinfo)
    {
        if (!string.IsNullOrEmpty(locationinfo))
        {
            GameHall.AddressProxy _addressPropy = GameHall.GameFacade.Instance.RetrieveProxy("AddressProxy") as GameHall.AddressProxy;

            _addressPropy.GetGpsLocation(locationinfo);
        }
    }

    public void SendClipboardInfo(string msg)
    {
        GameHall.GameFacade.Instance.SendNotification("RoomMediatorInvitation_Paste", msg);
    }

    public void GetWinowFocus(string flag)
    {
    }

    public void UnityMethodEnable(string msg)
    {

    }
    public byte[] GetImage(byte[] arr, int thumbSize)
    {
        // The 100x100 size is replaced by the decoded image's size once LoadImage succeeds.
        Texture2D tex = new Texture2D(100, 100);

        tex.LoadImage(arr);

        // Height follows the aspect ratio, truncated to int: a 1600x1200 image with thumbSize 200
        // gives a proportion of 1.333 and a 200x150 thumbnail.
        float _proportion = (float)tex.width / tex.height;

        // The scale is applied to a copy, and both textures are destroyed once the JPG bytes are
        // taken.
        Texture2D t2d = (Texture2D)UnityEngine.Object.Instantiate(tex);

        Common.TextureScale.Bilinear(t2d, thumbSize, (int)(thumbSize / _proportion));

        byte[] _ret = t2d.EncodeToJPG();

        UnityEngine.Object.Destroy(tex);
        UnityEngine.Object.Destroy(t2d);

        return _ret;
    }

    //判断密码是否有特殊字符
    public bool IsPwdContainsPunctuation(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            // Checks for space, comma, semicolon and double quote, plus the full-width comma and
            // semicolon and both curly quotes; null or empty input returns false.
            if (str.Contains(" ") || str.Contains(",") || str.Contains(";") || str.Contains("\"") || str.Contains("，") || str.Contains("；") || str.Contains("“") || str.Contains("”"))
            {
                return true;
            }
            return false;
        }
        return false;
    }


    public void OpenPageUrl(string url)
    {
        // Null or empty URLs are ignored.
        if (!string.IsNullOrEmpty(url))
            Application.OpenURL(url);
    }






    /// <summary>
    /// catch crash
    /// </summary>
    public void InitCatchCrash()
    {
        Debug.Log("InitCatchCrash 1");

        // Keeps this object across scene loads. Removing before adding leaves exactly one OnLog
        // subscription however often this is called.
        DontDestroyOnLoad(gameObject);
        Debug.Log("InitCatchCrash 2");
        Application.logMessageReceived -= OnLog;
        Application.logMessageReceived += OnLog;

    }

    #region logcallback
    public void OnLog(string message, string stacktrace, LogType type)
    {
        // Known noisy messages are dropped. An error among them is re-logged as a warning, which
        // comes back here as a Warning with the same text and is dropped without being re-logged,
        // so this does not loop.
        if (message.Contains("GUI Error") || message.Contains("EGL_BAD_ALLOC") || message.Contains("Stale touch detected"))
        {
            if (type == LogType.Error)
            {
                Debug.LogWarning("OnLog return message :" + message);
            }
            return;
        }
        currentTime = getcurrentTime().ToString();
        if (type == LogType.Exception || type == LogType.Error)
        {
            // Newlines are removed so the message and stack trace each fit on one quoted line of
            // the record, which also carries the time.
            string errorInfo = "\"message\":\"" + message.Replace("\n", string.Empty) + "\",\n\"stacktrace\":\"" + stacktrace.Replace("\n", string.Empty) + "\",\n\"time\":\"" + currentTime + "\"\n}";

            // An error whose message and stack trace match the last one handled returns here, so a
            // repeated error is shown and uploaded once until a different error arrives.
            if (_lastMessage.Equals(message) && _lastStacktrace.Equals(stacktrace))
            {
                return;
            }
            // Records over 30000 characters get a short console notice instead, but are still
            // uploaded in full below.
            if (errorInfo.Length > 30000)
            {
                Common.Console.LogError("错误日志过长无法显示在控制台，日志内容准备上传");
            }
            else
            {
                Common.Console.LogError(errorInfo);
            }
            _lastMessage = message;
            _lastStacktrace = stacktrace;

            // The formatted record is handed to the console for upload, marked as an error.
            Common.Console.instance.Upload(errorInfo, true);
            Common.Console.LogError("游戏异常，错误信息已经开始上传服务器，请暂时不要做任何操作！！！！！");
            Common.Console.LogError("错误日志正在上传中........");
        }
        else
        {
            // Non-error logs are formatted the same way but without the time, and are not
            // uploaded. Warnings go to LogWarning; every other type, such as Log or Assert, goes
            // to Log.
            string nomalInfo = "\"message\":\"" + message.Replace("\n", string.Empty) + "\",\n\"stacktrace\":\"" + stacktrace.Replace("\n", string.Empty) + "\"";

            if (nomalInfo.Length > 30000)

            {
                Common.Console.LogNotice("该条日志过长无法显示在控制台");
            }
            else
            {
                switch (type)
                {
                    default:
                        {
                            Common.Console.Log(nomalInfo);
                        }
                        break;

                    case LogType.Warning:
                        {
                            Common.Console.LogWarning(nomalInfo);
                        }
                        break;
                }
            }

        }
    }

    public void UploadLogs(string logs, bool error)
    {
        Common.Console.Log("正在上传日志中........");
        // The header carries the last log time, the device name, type and model, the device ID and
        // the version, followed by the given logs.
        string str = "~~~~~~~~~~~~~~~~~~~~~~~~~Info~~~~~~~~~~~~~~~~~~~~~~~~~~~\n{\n\"time\":\"" + currentTime + "\"" + "\n" + "\"device\":\"" + SystemInfo.deviceName + "\"" + SystemInfo.deviceType + "\"" + SystemInfo.deviceModel + "\"" + "\n" + "\"uniqueidentifier\":" + GameHall.Entry.DeviceID + "\n" + "\"version\":" + GameHall.Entry.instance.VERSION + "\n" + "}\n" + logs + "\n}";
        StartCoroutine(uploadBug(str, error));
    }


    IEnumerator uploadBug(string bugMsg, bool error)
    {
        // Waits one second, then for the end of the frame, before building the form.
        yield return new WaitForSeconds(1);
        yield return new WaitForEndOfFrame();
        Common.Console.uploadStr = "开始准备上传包";

        WWWForm form = new WWWForm();
        // A fresh timestamp names the file: the timestamp plus .txt for errors, or logs followed
        // by the timestamp plus .txt otherwise.
        currentTime = getcurrentTime().ToString();

        byte[] bytesTxt = System.Text.Encoding.UTF8.GetBytes(bugMsg);

        if (error)
        {
            form.AddBinaryData("bug", bytesTxt, currentTime + ".txt", "txt");
        }
        else
        {

            form.AddBinaryData("bug", bytesTxt, "logs" + currentTime + ".txt", "txt");
        }

        // The pending request is kept in a public field until the upload finishes, and then
        // disposed and set back to null.
        w = new WWW(HOST, form);

        Common.Console.uploadStr = "开始上传";
        // Suspends until the POST to HOST finishes; w.error is non-null on failure.
        yield return w;
        // Error uploads report through LogError and add instructions for testers. Other uploads
        // report through Log and clear the console's isUploading flag, which the error path leaves
        // as it is.
        if (error)
        {
            if (w.error != null)
            {
                Common.Console.LogError(" upload bug error::" + w.error);
                Common.Console.LogError("日志上传失败！！！！！！");
                Common.Console.uploadStr = "日志上传失败";
            }
            else
            {
                Common.Console.LogError(" upload bug finish::" + w.text);
                Common.Console.LogError("日志上传成功！！！！！！");
                Common.Console.uploadStr = "日志上传成功";
            }
            Common.Console.LogError("如果你是测试人员，请把截图和错误日志作为附件一起提交bug；如果你是其他人员，请把手机交给测试或者程序！！如果你是程序，请查找错误原因；");
            Common.Console.LogError("注意，游戏已经处于异常状态，如果你关闭日志继续进行游戏，之后你的任何操作都不能保证正确性！！！！");
        }
        else
        {
            if (w.error != null)
            {
                Common.Console.Log(" upload bug error::" + w.error);
                Common.Console.Log("日志上传失败！！！！！！");
                Common.Console.uploadStr = "日志上传失败";
            }
            else
            {
                Common.Console.Log(" upload bug finish::" + w.text);
                Common.Console.Log("日志上传成功！！！！！！");
                Common.Console.uploadStr = "日志上传成功";
            }
            Common.Console.instance.isUploading = false;

        }
        w.Dispose();
        w = null;
    }

    public WWW w;
    public static string getcurrentTime()
    {
        var time = System.DateTime.Now;
        // Local time as year, month, day, hour, minute and second joined by hyphens, each part
        // after the year padded to two digits; it has no colons, so it can sit in a file name.
        return time.Year + "-" + time.Month.ToString().PadLeft(2, '0') + "-" + time.Day.ToString().PadLeft(2, '0') + "-" + time.Hour.ToString().PadLeft(2, '0') + "-" + time.Minute.ToString().PadLeft(2, '0') + "-" + time.Second.ToString().PadLeft(2, '0');
    }
    #endregion

    public void OnGetVersionName(string version)
    {
        // Stores the version string reported from native code on GameHall.Entry.
        GameHall.Entry.instance.VERSION_ID = version;
    }

    public void OnNSLog(string log)
    {
    }


    public void OnInAppPhurchaseFinish(string msg)
    {
        // Both finish callbacks forward the raw message unchanged as the notification body.
        GameHall.GameFacade.Instance.SendNotification("in app phurchase", msg);
    }

    public void OnAlipayFinish(string msg)
    {
        GameHall.GameFacade.Instance.SendNotification("in app alipay", msg);


    }
}
