using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One hall as the engine runs it (a test that runs frames runs it to login first, so that no
/// start-up download is left to the next test): a new scene with GameWorld and Main on Android, fresh saved
/// data, the stand-in server over a fresh copy of its data, and a recorder of every notification.
/// </summary>
public sealed class Hall
{
    private class Everything : List<string>, IList<string>, ICollection<string>
    {
        bool ICollection<string>.Contains(string item)
        {
            return true;
        }
    }

    private class Recorder : Mediator
    {
        public readonly List<string> names = new List<string>();
        public readonly List<object> bodies = new List<object>();

        public Recorder() : base("Recorder", null)
        {
        }

        public override IList<string> ListNotificationInterests()
        {
            return new Everything();
        }

        public override void HandleNotification(INotification notification)
        {
            names.Add(notification.Name);
            bodies.Add(notification.Body);
        }
    }

    private static readonly string Original = Path.Combine(AppContext.BaseDirectory, "data");
    private static readonly string Root = Path.Combine(Path.GetTempPath(), "hall-tests-" + Environment.ProcessId);
    public static readonly string Data = Path.Combine(Root, "data");
    public static readonly string Logs = Path.Combine(Root, "logs");
    private static StandInServer.ResourceServer _server;

    private readonly Recorder _recorder = new Recorder();
    public readonly Main main;
    public readonly AudioSource world;

    public Hall()
    {
        EngineHost.Clear();
        GameFacade.Instance.End();
        NativeSide.calls.Clear();
        NativeSide.answers.Clear();
        GameServer.Link.sent.Clear();
        string message;
        while (GameServer.Link.TryReceive(out message))
        {
        }
        Common.Console.records.Clear();
        UnitySound._audiolist.Clear();
        JGame.Comm.GameClient.curRoom = null;
        JGame.Comm.GameClient.connected = false;
        JGame.Comm.GameClient.ReturnToGameStart();
        JGame.GameHall.XDataMessage.tblMessageEvent = null;
        JGame.GameHall.XDataMessage.m_GameClient.userName = null;
        JGame.GameHall.ClientMessageEvent.InitComplete = false;
        JGame.GameHall.TableMessageEvent.InitSceneComplete = false;
        Entry.instance.VERSION_ID = "1.0.1";
        EngineHost.platform = RuntimePlatform.Android;
        EngineHost.reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        if (Directory.Exists(EngineHost.persistentDataPath) && EngineHost.persistentDataPath.StartsWith(Root))
        {
            Directory.Delete(EngineHost.persistentDataPath, true);
        }
        EngineHost.persistentDataPath = Path.Combine(Root, Guid.NewGuid().ToString());
        // Touched first, so that a test's own handler on updateDownloadEvent runs after its poll.
        DownloadManager.instance.curConcurrentDownload = 0;
        DownloadManager.instance.running.Clear();

        if (Directory.Exists(Data))
        {
            Directory.Delete(Data, true);
        }
        foreach (string file in Directory.GetFiles(Original, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(Data, Path.GetRelativePath(Original, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        if (_server == null)
        {
            _server = new StandInServer.ResourceServer("http://127.0.0.1:10180", Data, Logs);
            _server.Start();
        }

        world = new GameObject("GameWorld").AddComponent<AudioSource>();
        main = new GameObject("Main").AddComponent<Main>();
        main.scene = new GameObject("Scene").transform;
        GameFacade.Instance.RegisterMediator(_recorder);
    }

    public static StandInServer.ResourceServer Server
    {
        get { return _server; }
    }

    /// <summary>
    /// Changes a file of the served data.
    /// </summary>
    public void Edit(string path, string from, string to)
    {
        string file = Path.Combine(Data, path);
        string text = File.ReadAllText(file);
        Assert.Contains(from, text);
        File.WriteAllText(file, text.Replace(from, to));
    }

    /// <summary>
    /// Notification names, then what went to the game server, then the native calls.
    /// </summary>
    public List<string> Trace()
    {
        List<string> trace = new List<string>(_recorder.names);
        trace.AddRange(GameServer.Link.sent);
        trace.AddRange(NativeSide.calls);
        return trace;
    }

    /// <summary>
    /// Starts the trace anew.
    /// </summary>
    public void Forget()
    {
        _recorder.names.Clear();
        _recorder.bodies.Clear();
        GameServer.Link.sent.Clear();
        NativeSide.calls.Clear();
    }

    public object Body(string name)
    {
        return _recorder.bodies[_recorder.names.LastIndexOf(name)];
    }

    public void Send(string name, object body = null)
    {
        GameFacade.Instance.SendNotification(name, body);
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame();
        }
    }

    /// <summary>
    /// Runs frames (with a little real time for the network) until the condition holds.
    /// </summary>
    public void RunUntil(Func<bool> condition)
    {
        DateTime end = DateTime.Now.AddSeconds(20);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "timed out");
            EngineHost.Frame();
            Thread.Sleep(2);
        }
    }

    public Hall Login()
    {
        RunUntil(() => _recorder.names.Contains("login"));
        return this;
    }

    public string Label(string name)
    {
        GameObject label = GameObject.Find(name);
        return label == null ? null : label.GetComponent<UILabel>().text;
    }

    /// <summary>
    /// What NGUI does on a click: OnClick on the active object of that name.
    /// </summary>
    public void Click(string name)
    {
        GameObject.Find(name).SendMessage("OnClick");
    }

    public StandInGame LoadGame()
    {
        return new GameObject("Game").AddComponent<StandInGame>();
    }

    public T Proxy<T>(string name) where T : class
    {
        return GameFacade.Instance.RetrieveProxy(name) as T;
    }
}
