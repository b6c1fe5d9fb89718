/*
 * These tests drive start-up from a fresh hall up to the login notification and check how the
 * served version row and update sizes steer it. Each test edits served files through Hall.Edit
 * before its first frame, so start-up reads the edited data. Results come from the loading bar
 * value, alerts found by their label names, the trace, the file cache and saved prefs.
 */
using System.Collections.Generic;
using System.IO;
using GameHall;
using UnityEngine;
using Xunit;

public class StartupTests
{
    /// <summary>
    /// The default configlist row: a version equal to the one Hall sets, a download URL and a third
    /// field. Tests replace the row to provoke prompts.
    /// </summary>
    private const string VersionRow = "1.0.1,http://127.0.0.1:10180/download/hall.apk,-1";

    [Fact]
    public void StartGoesThroughConfigTablesUpdateQueueAlertAndSoundToLogin()
    {
        Hall hall = new Hall();
        List<float> bar = new List<float>();
        // Records the loading bar each time it changes, sampled twice per frame through the
        // download and late events, and only until login.
        System.Action watch = () =>
        {
            LoadingView view = (GameFacade.Instance.RetrieveMediator("LoadingMediator") as LoadingMediator).ViewComponent;
            if (view != null && (bar.Count == 0 || bar[bar.Count - 1] != view.value))
            {
                bar.Add(view.value);
            }
        };
        Main.updateDownloadEvent += watch;
        Main.lateUpdateEvent += watch;
        hall.Login();
        Main.updateDownloadEvent -= watch;
        Main.lateUpdateEvent -= watch;

        // The bar starts at 0, passes 0.2, 0.4 and 0.6 in that order, and ends at 0.6; at > 0 puts
        // 0.2 after the first sample.
        Assert.Equal(0f, bar[0]);
        int at = bar.IndexOf(0.2f);
        Assert.True(at > 0 && bar.IndexOf(0.4f) > at && bar.IndexOf(0.6f) > bar.IndexOf(0.4f));
        Assert.Equal(0.6f, bar[bar.Count - 1]);
        // The queue held the loading prefab, the alert view and the hall's music; all are cached now.
        Assert.False(CachingMng.nUpdateVersion(Entry.getpath + "/ui/loading", 1));
        Assert.False(CachingMng.nUpdateVersion(Entry.getpath + "/ui/alert", 1));
        Assert.False(CachingMng.nUpdateVersion(Entry.getpath + "/sound/hall_bg", 1));
        Assert.NotNull((GameFacade.Instance.RetrieveMediator("AlertMediator") as AlertMediator).ViewComponent);
        // Config tables are loaded by login, but InitComplete is still false.
        Assert.Equal("100", JGame.Comm.SupportClient.kValues["k1"]);
        Assert.Equal("127.0.0.1:10200", JGame.Comm.GameRoomList.gameServerIp);
        Assert.False(JGame.GameHall.ClientMessageEvent.InitComplete);
    }

    /// <summary>
    /// Rows: a newer minor version prompts, with button 2 opening the download URL and button 1
    /// quitting. The same version with third field 7 prompts, and button 1 leads to exit. A
    /// patch-only difference prompts, and button 1 carries on to login. A newer major version with
    /// 7 prompts like a new version.
    /// </summary>
    [Theory]
    [InlineData("1.1.0,http://127.0.0.1:10180/download/hall.apk,-1", "发现新版本", "AlertButton2", "OpenURL(http://127.0.0.1:10180/download/hall.apk)")]
    [InlineData("1.1.0,http://127.0.0.1:10180/download/hall.apk,-1", "发现新版本", "AlertButton1", "Quit")]
    [InlineData("1.0.1,http://127.0.0.1:10180/download/hall.apk,7", "提示", "AlertButton1", "exit application")]
    [InlineData("1.0.2,http://127.0.0.1:10180/download/hall.apk,-1", "版本更新", "AlertButton1", "login")]
    [InlineData("2.0.1,http://127.0.0.1:10180/download/hall.apk,7", "发现新版本", "AlertButton2", "OpenURL(http://127.0.0.1:10180/download/hall.apk)")]
    public void TheVersionRowPromptsBeforeLogin(string row, string title, string button, string outcome)
    {
        Hall hall = new Hall();
        hall.Edit("config/configlist", VersionRow, row);
        hall.RunUntil(() => hall.Label("AlertTitle") == title);
        // No login before the prompt shows, so the prompt blocks start-up.
        Assert.DoesNotContain("login", hall.Trace());

        hall.Click(button);
        hall.Frames(1);
        // Quitting only sets quitRequested and leaves no trace entry to wait for.
        if (outcome == "Quit")
        {
            Assert.True(EngineHost.quitRequested);
            return;
        }
        hall.RunUntil(() => hall.Trace().Contains(outcome));
    }

    [Fact]
    public void AnotherMinorVersionThanLastRunClearsTheFileCache()
    {
        Hall hall = new Hall();
        hall.Edit("config/configlist", VersionRow, "1.2.0,http://127.0.0.1:10180/download/hall.apk,-1");
        // The running version becomes 1.2.0. The stale file is written in this hall's fresh
        // persistent path before any frame runs.
        hall.main.OnGetVersionName("1.2.0");
        string stale = Path.Combine(Application.persistentDataPath, "cache", "stale_1");
        Directory.CreateDirectory(Path.GetDirectoryName(stale));
        File.WriteAllText(stale, "old");

        hall.Login();

        Assert.False(File.Exists(stale));
        // The version is saved under AssetsManager's ToString plus "version".
        Assert.Equal("1.2.0", PlayerPrefs.GetString(AssetsManager.Instance.ToString() + "version", ""));
    }

    [Theory]
    [InlineData(NetworkReachability.ReachableViaCarrierDataNetwork, "3000", true)]
    [InlineData(NetworkReachability.ReachableViaCarrierDataNetwork, "120", false)]
    [InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, "3000", false)]
    public void OnlyABigUpdateOffTheLocalNetworkAsksFirst(NetworkReachability reachability, string alertSize, bool asks)
    {
        Hall hall = new Hall();
        EngineHost.reachability = reachability;
        // Only the alert entry's third field changes, from 120. Only 3000 on a carrier network
        // asks, with the size shown in the text; button 2 accepts. In every row the alert ends up
        // cached after login.
        hall.Edit("config/tables/uilist.txt", "/ui/alert,1,120", "/ui/alert,1," + alertSize);
        if (asks)
        {
            hall.RunUntil(() => hall.Label("AlertTitle") == "获取更新");
            Assert.Equal("发现新的版本(3.3M)立即更新?", hall.Label("AlertText"));
            hall.Click("AlertButton2");
        }
        hall.Login();
        Assert.False(CachingMng.nUpdateVersion(Entry.getpath + "/ui/alert", 1));
    }
}
