/*
 * Each test builds a new Hall, which resets the shared static state, and the assembly runs tests
 * one at a time, so each test may assume the statics start clean. Nine of the fourteen tests first
 * run the hall to login, so later frames start from a settled hall. The tests then drive Main with
 * EngineHost frames, clock advances, pauses and named native messages. Results are read from the
 * Hall trace (notifications, then game server sends, then native calls), from recorded
 * notification bodies, or from static state such as UnitySound and the console records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameHall;
using UnityEngine;
using Xunit;

public class MainTests
{
    /// <summary>
    /// Each assignment to message makes exactly one exception on the next frame; the crash test
    /// relies on this to throw a chosen error at a chosen frame.
    /// </summary>
    private class Thrower : MonoBehaviour
    {
        public string message;

        private void Update()
        {
            // The message is taken and cleared before throwing, because the throw leaves Update
            // early; clearing after it would never run, and every later frame would throw again.
            string thrown = message;
            message = null;
            if (thrown != null)
            {
                throw new InvalidOperationException(thrown);
            }
        }
    }

    /// <summary>
    /// Counts exact matches, for checks that a notification happened exactly once and not just at
    /// all.
    /// </summary>
    private static int Count(List<string> list, string item)
    {
        return list.FindAll(x => x == item).Count;
    }

    [Fact]
    public void MainsSoundCallsSetTheVolumesThroughTheSoundManager()
    {
        // No login and no frames here, so only the direct effect of each Main call is seen.
        Hall hall = new Hall();
        // Distinct saved volumes, 0.3 for music and 0.7 for effects, so each restored value can be
        // told apart.
        PlayerPrefs.SetFloat("SetVoiceMediatorbg", 0.3f);
        PlayerPrefs.SetFloat("SetVoiceMediatoreffect", 0.7f);

        // StopAudio zeroes both the GameWorld source and the effect volume; StartAudio reads both
        // back from the saved prefs.
        hall.main.StopAudio();
        Assert.Equal(0f, hall.world.volume);
        Assert.Equal(0f, UnitySound.instance.EfVolume);
        hall.main.StartAudio();
        Assert.Equal(0.3f, hall.world.volume);
        Assert.Equal(0.7f, UnitySound.instance.EfVolume);

        // Losing focus mutes only while IsMinWindow is set: the first call keeps 0.3 and the
        // second drops to 0. Regaining focus clears the flag and restores both saved volumes.
        hall.main.SetGameSoundState(false);
        Assert.Equal(0.3f, hall.world.volume);
        hall.main.IsMinWindow = true;
        hall.main.SetGameSoundState(false);
        Assert.Equal(0f, hall.world.volume);
        hall.main.SetGameSoundState(true);
        Assert.False(hall.main.IsMinWindow);
        Assert.Equal(0.3f, hall.world.volume);
        Assert.Equal(0.7f, UnitySound.instance.EfVolume);
    }

    [Fact]
    public void EffectsReuseAnIdleSourceAndTheBackgroundMusicPlaysPausesAndStops()
    {
        Hall hall = new Hall();
        AudioClip click = new AudioClip();
        AudioClip win = new AudioClip();
        // Two clips get two sources; the second source is named with its index in front,
        // "1AudioSource".
        UnitySound.AudioPlaySound(click, false);
        UnitySound.AudioPlaySound(win, true);
        Assert.Equal(2, UnitySound._audiolist.Count);
        Assert.Equal("1AudioSource", UnitySound._audiolist[1].name);
        // Stopping a clip empties its source, which makes that source idle. Playing click again
        // then reuses index 0, so the list stays at two.
        UnitySound.AudioPlayStop(click);
        Assert.Null(UnitySound._audiolist[0].clip);
        UnitySound.AudioPlaySound(click, false);
        Assert.Equal(2, UnitySound._audiolist.Count);
        Assert.Same(UnitySound._audiolist[0], UnitySound.GetAudioSource(click));
        // A volume of 1.5 is clamped to 1.
        UnitySound.SetSoundVal(0, 1.5f);
        Assert.Equal(1f, UnitySound._audiolist[0].volume);

        // Background music plays looped on the GameWorld source and can be paused.
        UnitySound.AudioPlayBkSound(win);
        Assert.True(UnitySound.BkSoundIsPlay() && hall.world.loop);
        UnitySound.AudioPauseBkSound();
        Assert.False(UnitySound.BkSoundIsPlay());

        // Only the first call reaches the native side, while isVibrate is true. The flag is set
        // back afterwards because Hall does not reset it.
        UnitySound.Vibrate();
        UnitySound.isVibrate = false;
        UnitySound.Vibrate();
        UnitySound.isVibrate = true;
        Assert.Equal(1, Count(NativeSide.calls, "Vibrate()"));
    }

    [Fact]
    public void FramesReachTheHubsEventsWhileUpdatesAreNotStopped()
    {
        Hall hall = new Hall().Login();
        List<string> seen = new List<string>();
        Action update = () => seen.Add("update");
        Action download = () => seen.Add("download");
        Action late = () => seen.Add("late");
        Action gui = () => seen.Add("gui");
        Action keyDown = () => seen.Add("keydown");
        // The events are static and outlive the hall, so the finally block must remove these
        // handlers or they would fire in later tests.
        Main.updateEvent += update;
        Main.updateDownloadEvent += download;
        Main.lateUpdateEvent += late;
        Main.guiEvent += gui;
        Main.keyDownEvent += keyDown;
        try
        {
            hall.Frames(1);
            // Order within one frame: download, update, late, then gui.
            Assert.Equal(new[] { "download", "update", "late", "gui" }, seen);
            seen.Clear();
            // With a KeyDown queued and StopUpdate(true), the next frame skips update and late but
            // still raises download, gui and keydown.
            EngineHost.Key(EventType.KeyDown);
            hall.main.StopUpdate(true);
            hall.Frames(1);
            Assert.Equal(new[] { "download", "gui", "keydown" }, seen);
        }
        finally
        {
            Main.updateEvent -= update;
            Main.updateDownloadEvent -= download;
            Main.lateUpdateEvent -= late;
            Main.guiEvent -= gui;
            Main.keyDownEvent -= keyDown;
        }
    }

    [Fact]
    public void TouchesPressDownAndRenewTheScreenLockThatIsReleasedAfter180IdleSeconds()
    {
        Hall hall = new Hall().Login();
        // Reaching login has already taken the screen lock.
        Assert.Contains("KeepScreen()", NativeSide.calls);
        List<Vector3> presses = new List<Vector3>();
        hall.main.onPressDown += presses.Add;
        // A touch at (10, 20) in one frame and its end in the next give exactly one press, whose y
        // is 20.
        Touch touch = new Touch();
        touch.position = new Vector2(10, 20);
        EngineHost.touches = new Touch[] { touch };
        hall.Frames(1);
        touch.phase = TouchPhase.Ended;
        EngineHost.touches = new Touch[] { touch };
        hall.Frames(1);
        Assert.Single(presses);
        Assert.Equal(20f, presses[0].y);

        // Idle timing: 179 seconds is still under the limit, so no native call is made. Two more
        // seconds (181 in all) pass 180 and give one ClearKeepScreen. A touch after that takes the
        // lock again.
        NativeSide.calls.Clear();
        EngineHost.Advance(179);
        hall.Frames(1);
        Assert.Empty(NativeSide.calls);
        EngineHost.Advance(2);
        hall.Frames(3);
        Assert.Equal(new[] { "ClearKeepScreen()" }, NativeSide.calls);
        EngineHost.touches = new Touch[] { touch };
        hall.Frames(1);
        Assert.Equal(new[] { "ClearKeepScreen()", "KeepScreen()" }, NativeSide.calls);
    }

    /// <summary>
    /// Sets Main's private preTime by reflection, so minutes away can be simulated without waiting.
    /// Tests call it after Pause(true), so this value is in place when the resume is handled.
    /// </summary>
    private static void AwaySince(Main main, DateTime time)
    {
        typeof(Main).GetField("preTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, time);
    }

    [Fact]
    public void OverThirtyMinutesAwayLogsInAgainOnceInitIsComplete()
    {
        Hall hall = new Hall().Login();
        // Pausing sets timeScale to 0.
        EngineHost.Pause(true);
        Assert.Equal(0f, Time.timeScale);
        AwaySince(hall.main, DateTime.Now.AddMinutes(-31));
        EngineHost.Pause(false);
        // After 31 minutes away, a resume while InitComplete is false sends no login. Once init is
        // complete, the next frames send exactly one, so the pending login waits and is not
        // dropped.
        hall.Frames(1);
        Assert.DoesNotContain("gameingbacklogin", hall.Trace());
        JGame.GameHall.ClientMessageEvent.InitComplete = true;
        hall.Frames(2);
        Assert.Equal(1, Count(hall.Trace(), "gameingbacklogin"));

        // With init complete, 29 minutes away adds nothing. 31 minutes away logs in on the resume
        // itself, before any frame, and the count reaches 2.
        EngineHost.Pause(true);
        AwaySince(hall.main, DateTime.Now.AddMinutes(-29));
        EngineHost.Pause(false);
        Assert.Equal(1, Count(hall.Trace(), "gameingbacklogin"));
        EngineHost.Pause(true);
        AwaySince(hall.main, DateTime.Now.AddMinutes(-31));
        EngineHost.Pause(false);
        Assert.Equal(2, Count(hall.Trace(), "gameingbacklogin"));
    }

    /// <summary>
    /// Rows: in a room with no server traffic, the game is recovered. A login followed by a close
    /// makes the hall log in again. A close alone, the same sequence ending in banktable, sharing
    /// in progress, or not being in a room do neither.
    /// </summary>
    [Theory]
    [InlineData(true, "", false, "recovery game")]
    [InlineData(true, "login alice;close", false, "gameingbacklogin")]
    [InlineData(true, "close", false, null)]
    [InlineData(true, "login alice;close;banktable", false, null)]
    [InlineData(true, "", true, null)]
    [InlineData(false, "", false, null)]
    public void BackInARoomTheTableIsToldAndTheConnectionChecked(bool inRoom, string fromServer, bool sharing, string expected)
    {
        Hall hall = new Hall().Login();
        if (inRoom)
        {
            // Puts the client in a room before the game object loads.
            JGame.GameHall.XDataMessage.m_GameClient.startLoginGameRoom(1, 12);
        }
        StandInGame game = hall.LoadGame();
        hall.Proxy<Common.GameProxy>("GameProxy").IsShareProc = sharing;
        // Server messages are queued on the link, and one frame lets the client handle them before
        // the pause.
        foreach (string message in fromServer.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            GameServer.Link.Deliver(message);
        }
        hall.Frames(1);

        // Pause and resume happen back to back with no frame between them.
        EngineHost.Pause(true);
        EngineHost.Pause(false);

        List<string> trace = hall.Trace();
        // The background 1 and background 0 pair is sent only when in a room.
        Assert.Equal(inRoom, trace.Contains("background 1") && trace.Contains("background 0"));
        // Recovery shows both as a call on the loaded game and as a notification; these are
        // checked together.
        Assert.Equal(expected == "recovery game", game.calls.Contains("RecoveryGame()"));
        Assert.Equal(expected == "gameingbacklogin", trace.Contains("gameingbacklogin"));
        Assert.Equal(expected == "recovery game", trace.Contains("recovery game"));
    }

    [Fact]
    public void TheTimeOutCheckLogsInAgainAfter30SecondsUnlessADownloadRunsOrItIsStopped()
    {
        Hall hall = new Hall().Login();
        // The timeout check logs in once more than 30 seconds pass: none at 29, one at 31.
        hall.main.StartTimeOutCheck();
        EngineHost.Advance(29);
        hall.Frames(1);
        Assert.DoesNotContain("gameingbacklogin", hall.Trace());
        EngineHost.Advance(2);
        hall.Frames(1);
        Assert.Equal(1, Count(hall.Trace(), "gameingbacklogin"));

        hall.main.StartTimeOutCheck();
        // While a download counts as running, 31 seconds pass without a login. After the count
        // returns to zero, the next overdue frame logs in, which makes 2.
        DownloadManager.instance.curConcurrentDownload++;
        EngineHost.Advance(31);
        hall.Frames(1);
        DownloadManager.instance.curConcurrentDownload--;
        Assert.Equal(1, Count(hall.Trace(), "gameingbacklogin"));
        EngineHost.Advance(31);
        hall.Frames(1);
        Assert.Equal(2, Count(hall.Trace(), "gameingbacklogin"));

        // SetTimeOutCheckState(true) stops the check, so 31 seconds add nothing. It is set back to
        // false afterwards.
        hall.main.SetTimeOutCheckState(true);
        hall.main.StartTimeOutCheck();
        EngineHost.Advance(31);
        hall.Frames(1);
        hall.main.SetTimeOutCheckState(false);
        Assert.Equal(2, Count(hall.Trace(), "gameingbacklogin"));
    }

    [Fact]
    public void AnErrorIsShownAndUploadedOnceWhileFilteredAndPlainLogsAreNot()
    {
        Hall hall = new Hall().Login();
        // InitCatchCrash hooks OnLog; the finally block unhooks it because logMessageReceived is
        // static and would otherwise hold this hall's Main.
        hall.main.InitCatchCrash();
        try
        {
            Thrower thrower = new GameObject("Thrower").AddComponent<Thrower>();
            // The Guid makes the error unique, because the Logs folder is not cleared between
            // tests and uploads from earlier runs must not match.
            string error = "boom " + Guid.NewGuid();
            // Counts records at the given level that carry the crash marker text.
            Func<int, int> records = level => Common.Console.records.FindAll(r => (int)r.level == level && r.message.Contains("游戏异常")).Count;
            thrower.message = error;
            hall.Frames(1);
            Assert.Contains(Common.Console.records, r => r.level == Common.LogLevel.Error && r.message.Contains(error));
            Assert.True(Common.Console.instance.isUploading);
            // The upload is done when uploadStr shows the success text. The uploaded file must
            // hold the error and have a name not starting with "logs".
            hall.RunUntil(() => Common.Console.uploadStr == "日志上传成功");
            string[] uploads = Directory.GetFiles(Hall.Logs);
            Assert.Contains(uploads, f => File.ReadAllText(f).Contains(error) && !Path.GetFileName(f).StartsWith("logs"));

            // Throwing the same error again still leaves one Error record, so a repeat is not
            // reported twice.
            thrower.message = error;
            hall.Frames(1);
            Assert.Equal(1, records((int)Common.LogLevel.Error));

            // Errors containing "GUI Error" are left out of the records entirely.
            thrower.message = "GUI Error " + error;
            hall.Frames(1);
            Assert.DoesNotContain(Common.Console.records, r => r.message.Contains("GUI Error"));

            // A plain Debug.Log becomes a Log-level record and adds no error.
            Debug.Log("plain " + error);
            Assert.Contains(Common.Console.records, r => r.level == Common.LogLevel.Log && r.message.Contains("plain " + error));
            Assert.Equal(1, records((int)Common.LogLevel.Error));
        }
        finally
        {
            Application.logMessageReceived -= hall.main.OnLog;
        }
    }

    /// <summary>
    /// Each row gives a native method name, its text argument, and the entry expected in the trace:
    /// a notification, a game server send or a native call. SendMessage calls the Main object's
    /// method by name.
    /// </summary>
    [Theory]
    [InlineData("getQQLoginInfoForAndroid", "qq-token", "use tecent qq to login")]
    [InlineData("WechatLoginResult", "wx-code", "wechatlogin")]
    [InlineData("GetScanerMessage", "QR1", "flick QR1")]
    [InlineData("GetUpmoPayResult", "tn9", "upmppayadd tn9")]
    [InlineData("Android_Cz_Alipay", "order7", "alipayadd order7")]
    [InlineData("WxPayResult", "ok", "wxpayresult ok")]
    [InlineData("GetXqtPayResult", "ok", "xqtpayresult ok")]
    [InlineData("WxShareResult", "shared", "open wechat share result")]
    [InlineData("GetDeviceBattery", "0.5", "getandroidbattery")]
    [InlineData("SendClipboardInfo", "room 12", "RoomMediatorInvitation_Paste")]
    [InlineData("getPhotoPathFormAndroid", "a.png", "QAMediatorUPLOADTEXRURE")]
    [InlineData("SaveImageResult", "true", "deal auto tween alert")]
    [InlineData("OnInAppPhurchaseFinish", "2", "in app phurchase")]
    [InlineData("OnAlipayFinish", "-", "czfailorcancle 0")]
    public void ANativeCallbackReachesItsProxyOrNotification(string method, string text, string expected)
    {
        Hall hall = new Hall().Login();
        hall.main.gameObject.SendMessage(method, text);
        Assert.Contains(expected, hall.Trace());
    }

    /// <summary>
    /// Empty or failed answers such as "-1", "-" and "" are checked here.
    /// </summary>
    [Theory]
    [InlineData("GetScanerMessage", "-1")]
    [InlineData("GetUpmoPayResult", "-")]
    [InlineData("Android_Cz_Alipay", "-")]
    [InlineData("WxPayResult", "-")]
    [InlineData("WxShareResult", "")]
    [InlineData("WechatLoginResult", "")]
    public void AnEmptyNativeAnswerOnlyClearsTheWaitingView(string method, string text)
    {
        Hall hall = new Hall().Login();
        // Forget clears the login trace. Assert.All also passes on an empty trace, so this checks
        // that nothing but the loading-view reset is produced, not that the reset appears.
        hall.Forget();
        hall.main.gameObject.SendMessage(method, text);
        Assert.All(hall.Trace(), name => Assert.Equal("set opensdk loding", name));
    }

    [Fact]
    public void CallbacksThatKeepStateKeepIt()
    {
        Hall hall = new Hall().Login();
        // The location text is split at the comma into user_position.
        hall.main.GetBdLocation("112.9,28.2");
        Assert.Equal(new[] { "112.9", "28.2" }, JGame.Comm.MyTableInfo.user_position);
        hall.main.OnGetVersionName("2.3.4");
        Assert.Equal("2.3.4", Entry.instance.VERSION_ID);
        hall.main.SaveImageResult("false");
        // Body returns the last body sent under that name; a failed save alerts with this text.
        Assert.Equal("图片保存失败", ((AlertTweenInfo)hall.Body("deal auto tween alert")).text);
        hall.main.getPhotoPathFormAndroid("a.png");
        Assert.Equal("file://" + Application.persistentDataPath + "/a.png", hall.Body("QAMediatorUPLOADTEXRURE"));
    }

    [Fact]
    public void MainsNativeQueriesAskTheActivityOnAndroidOnly()
    {
        // No frames run, so each native call comes only from the query made. Answers are preset
        // for the two queries that return values; the other Android queries get no answer and come
        // back false or 0.
        Hall hall = new Hall();
        NativeSide.answers["IsIntallWx"] = true;
        NativeSide.answers["GetCurCharge"] = 0.8f;
        Assert.True(hall.main.IsInstallWechat());
        Assert.Equal(0.8f, hall.main.GetCurrentBattery());
        Assert.False(hall.main.IsSuportWxPay() || hall.main.IsSuportQQlogin() || hall.main.IsConnectWifi() || hall.main.IsSuportSendToWechat());
        Assert.Equal(0f, hall.main.GetSdCard1AvailableSize() + hall.main.GetSdCard2AvailableSize());
        hall.main.StartLocation();
        hall.main.StartLogService();
        Main.printInAndroid("note");
        // Each query is exactly one native call, in call order; some native names differ from the
        // Main method names, as IsConnectWifi asks IsWifiConnected.
        Assert.Equal(new[] { "IsIntallWx()", "GetCurCharge()", "IsSuportWxPay()", "IsSuportQQlogin()", "IsWifiConnected()", "IsSuportSendToWx()",
            "GetSdCard1AvailableSize()", "GetSdCard2AvailableSize()", "InitGdLocation()", "StartLogService()", "Unity_printDebug(note)" }, NativeSide.calls);

        // Off Android no native call is made at all: IsInstallWechat gives false, while
        // IsConnectWifi and IsSuportSendToWechat give true.
        EngineHost.platform = RuntimePlatform.LinuxPlayer;
        NativeSide.calls.Clear();
        Assert.False(hall.main.IsInstallWechat());
        Assert.True(hall.main.IsConnectWifi() && hall.main.IsSuportSendToWechat());
        hall.main.KeepScreen();
        hall.main.StartLocation();
        Assert.Empty(NativeSide.calls);
    }

    [Fact]
    public void GetImageMakesAJpegThumbnailThatKeepsTheAspect()
    {
        Hall hall = new Hall();
        Texture2D source = new Texture2D(200, 100);
        Color32[] pixels = source.GetPixels32();
        for (int i = 0; i < pixels.Length; i++)
        {
            // i % 200 is the column of a 200-wide row, so columns 0–99 are red and 100–199 are
            // blue.
            pixels[i] = i % 200 < 100 ? new Color32(255, 0, 0, 255) : new Color32(0, 0, 255, 255);
        }
        source.SetPixels32(pixels);

        // A width of 100 keeps the 2:1 aspect: 200×100 becomes 100×50.
        byte[] thumb = hall.main.GetImage(source.EncodeToJPG(), 100);

        Texture2D result = new Texture2D(1, 1);
        Assert.True(result.LoadImage(thumb));
        Assert.Equal(100, result.width);
        Assert.Equal(50, result.height);
        Color32[] scaled = result.GetPixels32();
        // Index 25*100+10 is row 25, column 10, in the red half; column 90 is in the blue half.
        // The loose thresholds allow for JPEG loss.
        Assert.True(scaled[25 * 100 + 10].r > 200 && scaled[25 * 100 + 10].b < 60);
        Assert.True(scaled[25 * 100 + 90].b > 200 && scaled[25 * 100 + 90].r < 60);
    }

    [Fact]
    public void SmallUtilitiesFollowTheirRules()
    {
        Hall hall = new Hall();
        Main main = hall.main;
        // Empty and null count as having no punctuation; a space, a full-width semicolon and a
        // curly quote each count.
        Assert.False(main.IsPwdContainsPunctuation("abc123") || main.IsPwdContainsPunctuation("") || main.IsPwdContainsPunctuation(null));
        Assert.True(main.IsPwdContainsPunctuation("a b") && main.IsPwdContainsPunctuation("a；b") && main.IsPwdContainsPunctuation("“a"));
        DateTime ten = new DateTime(2026, 1, 1, 10, 0, 0);
        // The difference is absolute: 31 minutes gives 1860 seconds in either order.
        Assert.Equal(1860f, main.ExecDateDiff(ten, ten.AddMinutes(31)));
        Assert.Equal(1860f, main.ExecDateDiff(ten.AddMinutes(31), ten));
        // Four digits, then five dash-joined two-digit groups.
        Assert.Matches(@"^\d{4}(-\d{2}){5}$", Main.getcurrentTime());

        Animation animation = new GameObject("Model").AddComponent<Animation>();
        animation.AddClip(new AnimationClip(), "walk");
        main.AnimationSample(animation, "walk", 0.5f);
        main.AnimationSample(animation, "run", 0.5f);
        Assert.Equal(new[] { "walk@0.5" }, animation.sampled);
        Assert.False(animation["walk"].enabled);

        // An empty URL opens nothing.
        main.OpenPageUrl("http://127.0.0.1/page");
        main.OpenPageUrl("");
        Assert.Equal(new[] { "OpenURL(http://127.0.0.1/page)" }, NativeSide.calls);

        // Landscape disallows both portrait rotations and sets orientation to AutoRotation.
        main.SetSceenLandscape();
        Assert.False(Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown);
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
    }
}
