using System;
using System.Collections.Generic;
using System.IO;
using GameHall;
using UnityEngine;
using Xunit;

public class DownloadTests
{
    [Fact]
    public void AGamesUpdateCheckThenDownloadsItsQueue()
    {
        Hall hall = new Hall().Login();
        JGame.Comm.GlobalVar.GAME_ID = (int)JGame.Comm.GameId_Type.siChuan_xzMahjong;
        List<string> checks = new List<string>();
        // The check reports whether anything needs updating and the total size; for this game id
        // that is three items totalling 750.
        AssetsManager.Instance.CheckUpdateList((update, size) => checks.Add(update + " " + size));
        // Client init stays unset while the check and the download run, and is set only once the
        // queue finishes.
        Assert.False(JGame.GameHall.ClientMessageEvent.InitComplete);
        hall.RunUntil(() => checks.Count == 1);
        Assert.Equal("True 750", checks[0]);
        Assert.Equal(3, AssetsManager.Instance.totalUpdateCount);

        int each = 0;
        bool finished = false;
        // StartUpdate takes the finish callback first and the per-item one second. With three
        // items the per-item callback runs twice, while the index ends at 3 and progress at 1.
        AssetsManager.Instance.StartUpdate(() => finished = true, () => each++);
        Assert.False(JGame.GameHall.ClientMessageEvent.InitComplete);
        hall.RunUntil(() => finished);
        Assert.Equal(2, each);
        Assert.Equal(3, AssetsManager.Instance.curUpdateIndex);
        Assert.Equal(1f, AssetsManager.Instance.curUpdateProgress);
        Assert.True(JGame.GameHall.ClientMessageEvent.InitComplete);

        // Everything is cached now: the next check finds nothing to update.
        AssetsManager.Instance.CheckUpdateList((update, size) => checks.Add(update + " " + size));
        hall.RunUntil(() => checks.Count == 2);
        Assert.Equal("False 0", checks[1]);
        Assert.True(JGame.GameHall.ClientMessageEvent.InitComplete);
    }

    [Fact]
    public void ConfigTablesAreReadWithAndWithoutTheirHeader()
    {
        Hall hall = new Hall().Login();
        // Get returns the raw table with its header row and Parse drops that row; area parses to
        // an empty list.
        Assert.StartsWith("id,name,url,version,size\n", ConfigManager.instance.Get(ConfigManager.ConfigLib.uilist));
        Assert.Equal(new[] { "100200001,alert,/ui/alert,1,120" }, ConfigManager.instance.Parse(ConfigManager.ConfigLib.uilist));
        Assert.Empty(ConfigManager.instance.Parse(ConfigManager.ConfigLib.area));

        JGame.Comm.GlobalVar.GAME_ID = (int)JGame.Comm.GameId_Type.ChangShaMahjong;
        bool checkedGame = false;
        // The per-game reads come after CheckUpdateList has reported for this game id. This game
        // has no action table, so GetCur throws KeyNotFoundException for it.
        AssetsManager.Instance.CheckUpdateList((update, size) => checkedGame = true);
        hall.RunUntil(() => checkedGame);
        Assert.Equal(new[] { "1,mj_tiles,/ChangShaMahjong/model/mj_tiles,1,400" }, ConfigManager.instance.ParseCur((uint)ConfigManager.MahjongConfigLib.model));
        Assert.StartsWith("id,name", ConfigManager.instance.GetCur((uint)ConfigManager.MahjongConfigLib.music));
        Assert.Throws<KeyNotFoundException>(() => ConfigManager.instance.GetCur((uint)ConfigManager.MahjongConfigLib.action));
    }

    [Fact]
    public void ATextDownloadComesAsLinesAndAVersionedOneFromTheCache()
    {
        new Hall();
        string file = Path.Combine(Application.persistentDataPath, "lines.txt");
        Directory.CreateDirectory(Application.persistentDataPath);
        // The text has a blank line and a trailing newline, and the content drops both, giving
        // three lines.
        File.WriteAllText(file, "header\nfirst\n\nsecond\n");

        UnityTextAsset plain = new UnityTextAsset("lines", "file://" + file);
        UnityTextAsset versioned = new UnityTextAsset("lines", "file://" + file, 3);
        plain.Load();
        versioned.Load();
        Assert.Equal(new[] { "header", "first", "second" }, plain.GetContent());
        Assert.Equal(plain.GetContent(), versioned.GetContent());

        // After the change, a request with the cached version 3 still returns the old lines.
        // Version 4 and the unversioned request both read the new file.
        File.WriteAllText(file, "header\nchanged\n");
        UnityTextAsset same = new UnityTextAsset("lines", "file://" + file, 3);
        UnityTextAsset newer = new UnityTextAsset("lines", "file://" + file, 4);
        UnityTextAsset again = new UnityTextAsset("lines", "file://" + file);
        same.Load();
        newer.Load();
        again.Load();
        Assert.Equal(new[] { "header", "first", "second" }, same.GetContent());
        Assert.Equal(new[] { "header", "changed" }, newer.GetContent());
        Assert.Equal(new[] { "header", "changed" }, again.GetContent());
    }

    [Fact]
    public void AQueueItemDownloadsPausesClearsAndCallsBackWithItsName()
    {
        Hall hall = new Hall().Login();
        UpdateAsset item = new UpdateAsset(0, "/ui/alert", 2, "alert", 120);
        List<string> finished = new List<string>();

        // Pausing right after the start means twenty frames pass with no finish callback.
        item.StartDownload(finished.Add);
        item.Pause();
        Assert.True(item.isPause);
        hall.Frames(20);
        Assert.Empty(finished);

        item.StartDownload(finished.Add);
        Assert.True(item.isDownloading);
        // A second StartDownload while one is running adds no second callback, so only one name
        // arrives.
        item.StartDownload(finished.Add);
        hall.RunUntil(() => finished.Count > 0);
        hall.Frames(3);
        Assert.Equal("alert", Assert.Single(finished));
        Assert.True(item.isDone);
        Assert.Equal(1f, item.progress);
        // Pausing a finished item leaves it done.
        item.Pause();
        Assert.True(item.isDone);

        // Clear resets started, after which the same item downloads and reports again.
        item.Clear();
        Assert.False(item.started);
        int count = finished.Count;
        item.StartDownload(finished.Add);
        hall.RunUntil(() => finished.Count > count);

        // With no downloads left, advancing 31 engine seconds after StartTimeOutCheck posts
        // gameingbacklogin.
        hall.RunUntil(() => DownloadManager.instance.curConcurrentDownload == 0);
        hall.main.StartTimeOutCheck();
        EngineHost.Advance(31);
        hall.Frames(1);
        Assert.Contains("gameingbacklogin", hall.Trace());
    }

    [Fact]
    public void RequestsWithOneCallbackOnOnePipeFinishAsOneBatch()
    {
        Hall hall = new Hall().Login();
        List<string> done = new List<string>();
        Action<string> finish = done.Add;
        // a and b share pipe P4 and one callback, so only the last of them, b, is reported; c on
        // P0 is its own batch. done ends with two names, and three more frames add none.
        DownloadManager.instance.DownLoadAndCache<TextAsset>(DownloadManager.Pipe.P4, "a", Entry.getpath + "/config/configlist", 1, finish, false);
        DownloadManager.instance.DownLoadAndCache<TextAsset>(DownloadManager.Pipe.P4, "b", Entry.getpath + "/config/tables", 1, finish, false);
        DownloadManager.instance.DownLoadAndCache<TextAsset>(DownloadManager.Pipe.P0, "c", Entry.getpath + "/ui/alert", 1, finish, false);
        hall.RunUntil(() => done.Count == 2);
        hall.Frames(3);
        Assert.Equal(2, done.Count);
        Assert.Contains("c", done);
        Assert.Contains("b", done);
    }

    [Fact]
    public void AViewComesOnTheUiLayerWithTheFontsItsLabelsAskFor()
    {
        Hall hall = new Hall().Login();
        // The loader fetches the alert bundle on P0, and Get is used only after IsDone.
        NguiDownloader loader = new NguiDownloader(DownloadManager.Pipe.P0, "alert", Entry.getpath + "/ui/alert", 1, UnityEngine.ThreadPriority.Normal, null);
        hall.RunUntil(() => loader.IsDone());
        GameObject prefab = loader.assetBundle.LoadAsset<GameObject>("alert");
        Font other = new Font();
        // The labels cover the font cases: Title_TF and Body have no font, Other has a foreign
        // font and Plain has the game font. Body is made inactive so that inactive children are
        // covered too.
        UILabel[] labels = { Label(prefab, "Title_TF", null), Label(prefab, "Body", null), Label(prefab, "Other", other), Label(prefab, "Plain", GameFont.Instance.font) };
        labels[1].gameObject.SetActive(false);

        GameObject view = loader.Get();

        Assert.Equal(5, view.layer);
        // Passing true includes inactive children, and the copies are indexed in child order.
        UILabel[] copies = view.GetComponentsInChildren<UILabel>(true);
        Assert.Equal(4, copies.Length);
        Assert.All(copies, label => Assert.Equal(5, label.gameObject.layer));
        // Title_TF with no font gets the title bitmap font and Body gets the game's true-type
        // font. Other loses its foreign font for the title bitmap font, and Plain keeps the game
        // font with no bitmap font.
        Assert.Same(GameFont.Instance.titleFont, copies[0].bitmapFont);
        Assert.Same(GameFont.Instance.font, copies[1].trueTypeFont);
        Assert.Null(copies[2].trueTypeFont);
        Assert.Same(GameFont.Instance.titleFont, copies[2].bitmapFont);
        Assert.Same(GameFont.Instance.font, copies[3].trueTypeFont);
        Assert.Null(copies[3].bitmapFont);
        // The characters requested from the game font must contain the whole text of
        // fontLibrary.txt.
        Assert.Contains(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/font/fontLibrary.txt")), GameFont.Instance.font.requested.ToString());
    }

    private static UILabel Label(GameObject parent, string name, Font font)
    {
        // Adds a child with a UILabel whose true-type font is set to the given one, null included.
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        UILabel label = go.AddComponent<UILabel>();
        label.trueTypeFont = font;
        return label;
    }
}
