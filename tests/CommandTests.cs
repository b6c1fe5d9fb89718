/*
 * Drives the hall through its command names with hall.Send and through the entry points the native
 * side calls on Main, then checks what came out: the calls a loaded StandInGame records,
 * NativeSide's call log, messages on GameServer.Link, the hall's trace and its alert labels. Each
 * test starts from a freshly logged-in Hall. LoadGame yields a StandInGame whose Awake makes it
 * GameProxy's CurGame, so game commands reach a game only after that call. Store tests rely on the
 * ResourceServer, which answers "0unpaid" for any receipt not passed to MarkPaid.
 */
using System.Collections.Generic;
using GameHall;
using UnityEngine;
using Xunit;

public class CommandTests
{
    [Theory]
    [InlineData("network", "data1", "NetWork(data1)")]
    [InlineData("luck box call back", null, "LuckBoxCallBack()")]
    [InlineData("luck box crab call back", null, "LuckBoxAwardCallBack()")]
    [InlineData("exit game table", null, "ExitGameTable()")]
    [InlineData("interesting", "kiss", "InterestingPlay(kiss)")]
    [InlineData("interesting translate", "hi", "InterestingTranslate(hi)")]
    [InlineData("empty table", null, "CleatTable()")]
    [InlineData("net delay notify", "300", "NetWorkDelayNotify(300)")]
    [InlineData("reconnect back", "2", "ReConnectCallBack(2)")]
    [InlineData("destory game resource", null, "BackLoginUnLoad()")]
    public void AGameCommandReachesTheLoadedGameAndNothingWithoutOne(string name, string body, string call)
    {
        Hall hall = new Hall().Login();
        // A game room is entered but no game is loaded yet, so the first Send has no current game
        // to reach.
        JGame.GameHall.XDataMessage.m_GameClient.startLoginGameRoom(1, 3);
        hall.Forget();
        hall.Send(name, body);
        // The trace is counted after Forget: with no game, each command leaves one entry, and
        // "destory game resource" leaves two.
        Assert.Equal(name == "destory game resource" ? 2 : 1, hall.Trace().Count);

        // StandInGame.Awake sets GameProxy.CurGame to itself, so the same command sent again
        // reaches the game; with a null body the recorded call has no argument, e.g. "empty table"
        // becomes CleatTable().
        StandInGame game = hall.LoadGame();
        hall.Send(name, body);
        Assert.Equal(new[] { call }, game.calls);
    }

    [Fact]
    public void TakeInReachesTheGameAndTeardownLetsItGo()
    {
        Hall hall = new Hall().Login();
        StandInGame game = hall.LoadGame();
        // errorCode is left at its default, so the recorded call reads TakeInCallBack(5, 0, ok).
        TakeInCallBackInfo info = new TakeInCallBackInfo();
        info.tableId = 5;
        info.errorInfo = "ok";
        hall.Send("game take in", info);
        // No game room is entered in this test, and the game does not record this delay notice,
        // unlike in the test above.
        hall.Send("net delay notify", "300");
        Assert.Equal(new[] { "TakeInCallBack(5, 0, ok)" }, game.calls);

        hall.Send("destory game resource");
        Assert.Null(hall.Proxy<Common.GameProxy>("GameProxy").CurGame);
        Assert.True(JGame.GameHall.ClientMessageEvent.InitComplete);
        Assert.Contains("closepregameresult", hall.Trace());
        Assert.True(Main.instance.uiCamera.enabled);
    }

    /// <summary>
    /// Each case gives server messages split on ';', whether the room is a match, and whether
    /// settlement is playing. An empty list resumes the open round with playaction C0 and then
    /// RecoveryGame(); a match adds the championship hide and ReInitPlayerInfo() first. "partend 3
    /// 5;release" ends with RecoveryGameAtEnd(3 5). A released match round updates the championship
    /// state unless settlement is playing, and "partend 3 5" without release does nothing.
    /// </summary>
    [Theory]
    [InlineData("", false, false, "playaction C0|RecoveryGame()")]
    [InlineData("", true, false, "ChampionshipMediatorhide|playaction C0|ReInitPlayerInfo()|RecoveryGame()")]
    [InlineData("partend 3 5;release", false, false, "RecoveryGameAtEnd(3 5)")]
    [InlineData("partend;release", true, false, "update championship state|CleatTable()")]
    [InlineData("partend;release", true, true, "CleatTable()")]
    [InlineData("partend 3 5", false, false, "")]
    public void RecoveryResumesAnOpenRoundOrEndsAReleasedOne(string fromServer, bool match, bool settling, string expected)
    {
        Hall hall = new Hall().Login();
        JGame.GameHall.XDataMessage.m_GameClient.startLoginGameRoom((int)JGame.Comm.GameId_Type.MAHJONG, 3);
        if (match)
        {
            JGame.Comm.GameClient.GetCurGameRoom().room_Type = (short)JGame.Comm.GameRoom.ROOM_TYPE.ROOM_TYPE_MATCH;
        }
        hall.Proxy<MahjongGameProxy>("MahjongGameProxy").SettlementPlaying = settling;
        // Every case starts with table 8 delivered, so a current table exists before the listed
        // messages arrive.
        GameServer.Link.Deliver("table 8");
        foreach (string message in fromServer.Split(';', System.StringSplitOptions.RemoveEmptyEntries))
        {
            GameServer.Link.Deliver(message);
        }
        hall.Frames(1);
        StandInGame game = hall.LoadGame();
        hall.Forget();

        JGame.GameHall.XDataMessage.tblMessageEvent.CheckRecoveryGame();

        List<string> done = hall.Trace();
        done.AddRange(game.calls);
        // List.Remove drops only the first "recovery game" entry and does nothing when there is
        // none, so the compared sequence leaves it out in every case.
        done.Remove("recovery game");
        Assert.Equal(expected, string.Join("|", done));
        // Worked case: "partend 3 5" is neither ended nor empty, so IsPartEnd must be true, the
        // table must remain and m_gameTable must be null; only the empty case links m_gameTable to
        // the current table.
        bool ended = fromServer.Contains("release");
        Assert.Equal(!ended && fromServer != "", JGame.Comm.GameClient.IsPartEnd());
        Assert.Equal(!ended, JGame.Comm.GameClient.GetCurGameTable() != null);
        Assert.Equal(fromServer == "" ? JGame.Comm.GameClient.GetCurGameTable() : null, JGame.GameHall.TableMessageEvent.m_gameTable);
    }

    [Fact]
    public void AStorePurchaseIsCheckedWithTheReceiptServerWhichAnswersUnpaid()
    {
        Hall hall = new Hall().Login();
        EngineHost.platform = RuntimePlatform.IPhonePlayer;
        UILoading.Instance.Show("StoreProxyInAppPhurchase");
        // No MarkPaid was made for receipt-1, so the server answers "0unpaid". The alert expected
        // below carries the text after that leading 0, and the third field, t1, is what reaches
        // TransactionFinish.
        hall.main.OnInAppPhurchaseFinish("1,receipt-1,t1,gold6");
        hall.RunUntil(() => hall.Label("AlertText") != null);
        Assert.Equal("支付没有完成：unpaid", hall.Label("AlertText"));
        Assert.Contains("TransactionFinish(t1)", NativeSide.calls);
        hall.Click("AlertButton1");
        hall.RunUntil(() => !UILoading.Instance.Have("StoreProxyInAppPhurchase"));
    }

    [Fact]
    public void AFailedReceiptCheckIsRetriedAsWrittenAndAPaidOneSetsTheMoney()
    {
        Hall hall = new Hall().Login();
        // The receipt check URL comes from SvrConfig entry 100100012; pointing it at a path the
        // server does not serve makes the checks fail until it is restored.
        AssetsManager.Asset receipt = AssetsManager.Instance.SvrConfig[100100012];
        string url = receipt.url;
        receipt.url = url + "-gone";
        AssetsManager.Instance.SvrConfig[100100012] = receipt;
        UILoading.Instance.Show("StoreProxyInAppPhurchase");

        hall.main.OnInAppPhurchaseFinish("1,receipt-2,t2,gold6");
        // The second failure closes the loading view; the third check follows at once.
        hall.RunUntil(() => !UILoading.Instance.Have("StoreProxyInAppPhurchase"));
        System.DateTime end = System.DateTime.Now.AddSeconds(1.5);
        hall.RunUntil(() => System.DateTime.Now > end);
        receipt.url = url;
        AssetsManager.Instance.SvrConfig[100100012] = receipt;
        // MarkPaid makes the server answer "1,600,8800" for receipt-2, and the money is expected
        // to become 8800, the last field.
        Hall.Server.MarkPaid("receipt-2", 600, 8800);
        hall.Frames(10);
        // Ten frames after the URL is restored are not enough; the money is still unchanged.
        Assert.NotEqual(8800, JGame.Comm.MyTableInfo.allMoney);

        // Moving engine time 300 seconds ahead lets the next check run and succeed, which posts
        // "update role info" and shows no alert.
        EngineHost.Advance(300);
        hall.RunUntil(() => JGame.Comm.MyTableInfo.allMoney == 8800);
        Assert.Contains("update role info", hall.Trace());
        Assert.Null(hall.Label("AlertText"));
    }

    /// <summary>
    /// A body starting with 0,1 shows its third field as the failure text. "0,2,cancelled", the
    /// single value 2 and "-" show nothing, and the loading view must still close.
    /// </summary>
    [Theory]
    [InlineData("0,1,card refused", "支付没有完成：card refused")]
    [InlineData("0,2,cancelled", null)]
    [InlineData("2", null)]
    [InlineData("-", null)]
    public void AStoreErrorShowsItsTextUnlessTheStoreClosedSilently(string body, string alert)
    {
        Hall hall = new Hall().Login();
        UILoading.Instance.Show("StoreProxyInAppPhurchase");
        hall.main.OnInAppPhurchaseFinish(body);
        // The alert is read with no frames run after the callback.
        Assert.Equal(alert, hall.Label("AlertText"));
        if (alert == null)
        {
            hall.RunUntil(() => !UILoading.Instance.Have("StoreProxyInAppPhurchase"));
        }
    }

    /// <summary>
    /// "1,500,12000" puts the second field in the success text and sets the money to the third.
    /// "0no money" shows the text after the leading 0, as the receipt check does. "-" shows no
    /// alert and reports czfailorcancle 0.
    /// </summary>
    [Theory]
    [InlineData("1,500,12000", "充值成功，获得500", "StoreMediatorbacktonetpage")]
    [InlineData("0no money", "支付没有完成：no money", null)]
    [InlineData("-", null, "czfailorcancle 0")]
    public void AnAlipayResultSetsTheMoneyOrShowsTheFailureOrReportsTheCancel(string body, string alert, string then)
    {
        Hall hall = new Hall().Login();
        // Money starts at 0, so only the success case can change it.
        JGame.Comm.MyTableInfo.setAllMoney(0);
        hall.main.OnAlipayFinish(body);
        Assert.Equal(alert, hall.Label("AlertText"));
        Assert.Equal(alert == "充值成功，获得500" ? 12000 : 0, JGame.Comm.MyTableInfo.allMoney);
        Assert.Equal(alert == "充值成功，获得500", hall.Proxy<StoreProxy>("StoreProxy").isNeedUpdateData);
        if (alert != null)
        {
            hall.Click("AlertButton1");
        }
        // For the case with no then, List.Contains(null) is false unless the trace holds a null
        // entry, so the check asks that there be none.
        Assert.Equal(then != null, hall.Trace().Contains(then));
    }

    [Theory]
    [InlineData("call phone", "10086", "Unity_callPhone(10086)")]
    [InlineData("open send sms to friends", "hi", "SendSmsToFriend(hi)")]
    [InlineData("open photo", null, "Unity_openPhoto()")]
    [InlineData("open wechat auth", null, "WechatLogin()")]
    [InlineData("open alipay", "1,pay-info", "Unity_openAlipay(pay-info)")]
    [InlineData("open save image to gallery", null, "SaveImageToGallery(byte[")]
    public void AHallCommandReachesTheActivityOnAndroidOnly(string name, string body, string call)
    {
        Hall hall = new Hall().Login();
        // On a non-Android platform, these commands reach no native code at all.
        EngineHost.platform = RuntimePlatform.LinuxPlayer;
        NativeSide.calls.Clear();
        hall.Send(name, body);
        hall.Frames(1);
        Assert.Empty(NativeSide.calls);

        EngineHost.platform = RuntimePlatform.Android;
        hall.Send(name, body);
        hall.Frames(1);
        // StartsWith lets the gallery case match whatever array length is passed for its null
        // body; the alipay case shows that only the text after the first comma of "1,pay-info" is
        // passed on.
        Assert.StartsWith(call, Assert.Single(NativeSide.calls));
    }

    [Fact]
    public void SharesGallerySavesAndUpmpPaymentsCarryTheirData()
    {
        Hall hall = new Hall().Login();
        NativeSide.calls.Clear();
        ShareWxData share = new ShareWxData();
        share.Url = "http://127.0.0.1/share";
        share.Title = "t";
        share.Description = "d";
        share.Iconarr = new byte[3];
        // The friend share goes out with flag 1 and the circle share with 0, and both carry the
        // three icon bytes.
        hall.Send("open share code to friend", share);
        hall.Send("open share code to circle", share);
        Assert.True(UILoading.Instance.Have("wechat share") && GameObject.Find("UIMask") != null);
        hall.Send("open save image to gallery", new byte[4]);
        StoreOrder order = new StoreOrder();
        order.Upmptn = "tn1";
        hall.Send("open upmp pay", order);
        order.Upmptn = "-";
        // A transaction number of "-" sends nothing to the native side, so only tn1 appears among
        // the calls.
        hall.Send("open upmp pay", order);
        Assert.Equal(new[] { "ShareToWxWithWebPage(http://127.0.0.1/share, t, d, 1, byte[3])", "ShareToWxWithWebPage(http://127.0.0.1/share, t, d, 0, byte[3])",
            "SaveImageToGallery(byte[4])", "Unity_OpenUpmpPay(tn1, 00)" }, NativeSide.calls);
        Assert.True(((StoreLoadingUi)hall.Body("set opensdk loding")).show);

        // The share result removes the share loading entry and UIMask.
        hall.main.WxShareResult("done");
        Assert.False(UILoading.Instance.Have("wechat share") || GameObject.Find("UIMask") != null);
    }

    [Theory]
    [InlineData("user recall", null, "showuserrecall")]
    [InlineData("share get award", null, "sharegetaward")]
    [InlineData("share request get award", "7", "award 7")]
    [InlineData("share request get award", null, null)]
    public void AHallCommandAsksTheServer(string name, string body, string request)
    {
        Hall hall = new Hall().Login();
        hall.Send(name, body);
        // With a null body, "share request get award" sends nothing; with 7 it sends "award 7".
        Assert.Equal(request == null ? new string[0] : new[] { request }, GameServer.Link.sent);
    }

    [Fact]
    public void TopPriceMatchLogsIntoTheRoomAndTheGiveUpMaskFollowsItsFlag()
    {
        Hall hall = new Hall().Login();
        RoomProxy room = hall.Proxy<RoomProxy>("RoomProxy");
        room.gameid = 3;
        // roomid is text on RoomProxy and is read back as the number 12 from the current game
        // room.
        room.roomid = "12";
        hall.Send("top price match");
        Assert.Equal(new[] { "loginroom 3 12" }, GameServer.Link.sent);
        Assert.Equal(12, JGame.Comm.GameClient.GetCurGameRoom().roomid);
        Assert.True(JGame.Comm.GameClient.IsConnectionOk() && UILoading.Instance.Have("toppricematch"));

        hall.Send("top price match giveup mask", true);
        Assert.True(UILoading.Instance.Have("top price match giveup mask"));
        hall.Send("top price match giveup mask", null);
        hall.Send("top price match giveup mask", false);
        Assert.False(UILoading.Instance.Have("top price match giveup mask"));
        // Closing the giveup mask leaves UIMask in place.
        Assert.NotNull(GameObject.Find("UIMask"));
    }

    [Fact]
    public void ResourceLoadCompleteEndsTheLoadingView()
    {
        Hall hall = new Hall().Login();
        hall.Send("resource load complete");
        Assert.Null((GameFacade.Instance.RetrieveMediator("LoadingMediator") as LoadingMediator).ViewComponent);
        Assert.Null(GameObject.Find("LoadingView"));
        Assert.True(JGame.GameHall.ClientMessageEvent.InitComplete);
        // This is sent again with the loading view already gone; the test passes as long as
        // handling it does not throw.
        hall.Send("resource load complete");
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheScannerOpensOnlyWithCameraPermission(bool granted)
    {
        Hall hall = new Hall().Login();
        NativeSide.answers["HasCameraPermission"] = granted;
        NativeSide.calls.Clear();
        // The timeout check starts before the scanner opens, and the 31-second step below must not
        // post gameingbacklogin. In DownloadTests the same step without a scanner does post it.
        hall.main.StartTimeOutCheck();
        hall.Send("open scaner");
        Assert.False(Main.instance.uiCamera.enabled);
        Assert.NotNull(GameObject.Find("UIMask"));
        if (granted)
        {
            Assert.Equal(new[] { "HasCameraPermission()", "UnityonClickOPenScan()" }, NativeSide.calls);
            EngineHost.Advance(31);
            hall.Frames(1);
            Assert.DoesNotContain("gameingbacklogin", hall.Trace());
            // A scan result of "-" closes the scanner, which must re-enable the UI camera and
            // remove UIMask.
            hall.main.GetScanerMessage("-");
        }
        else
        {
            Assert.Equal("无法使用相机", hall.Label("AlertTitle"));
            // Without permission only the alert opens, and closing it leads to the same end state
            // as a finished scan.
            hall.Click("AlertButton1");
        }
        Assert.True(Main.instance.uiCamera.enabled);
        Assert.Null(GameObject.Find("UIMask"));
        Assert.False(UILoading.Instance.Have("open android scaner"));
    }

    [Theory]
    [InlineData("save picture to clipboard")]
    [InlineData("save picture to desktop")]
    public void SavingAPictureIsRegisteredAndDoesNothing(string name)
    {
        Hall hall = new Hall().Login();
        hall.Forget();
        hall.Send(name, new byte[4]);
        hall.Frames(1);
        // After one frame, each save command leaves only its own name in the trace.
        Assert.Equal(new[] { name }, hall.Trace());
    }
}
